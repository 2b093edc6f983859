/*
 * Builds a horizontal row of 13 grid blocks starting at startPoint, spaced by the rendered width
 * of the gridBlock prefab. Each block is parented under parentObject and given a GridBlock
 * component. Before building, endPoint's x is moved to the screen's left bound. Reserving the last
 * five blocks is deferred, and they are collected in availableGridBlock for
 * GetReservedPositionBlock. Ships on reserved slots are tracked in reservedElements without
 * duplicates.
 */
using UnityEngine;
using System.Collections.Generic;

public class GridBuilder : MonoBehaviour
{
	[Header("Left Point")]
	public Transform startPoint;

	[Header("Right Point")]
	public Transform endPoint;

	[Header("Grid Block")]
	public Transform parentObject;
	public GameObject gridBlock;
	public float currentWidth = 0;
	public int numberOfElements;

	public List<Transform> spawnedPositions = new List<Transform>();

	public List<Transform> availableGridBlock = new List<Transform>();
	public List<ShipMain> reservedElements = new List<ShipMain>();

	private int numberOfBlocks = 13;
	private int initialReservedPositions = 5;

	private float gridBlockWidth = 0;

	void Start()
	{
		gridBlockWidth = gridBlock.GetComponent<Renderer>().bounds.size.x;
		FixGridSize();
		FindGridSize();
	}

	void FixGridSize()
	{
		Vector3 startPos = endPoint.position;
		startPos.x = GameExtensions.GetScreenBounds(-5f).left;
		endPoint.position = startPos;
	}

	void FindGridSize()
	{
		numberOfElements = numberOfBlocks;
		BuildElements();
		// Reserving is deferred via RunAtEndOfFrame, because SetReservedSlot needs the renderer
		// that each block's Start caches.
		this.RunAtEndOfFrame(SetReservedSlots);
	}

	void BuildElements()
	{
		for (int i = 0; i < numberOfElements; i++)
		{
			// The x offset accumulates, so a width of 1.2 gives offsets 0, 1.2 and 2.4.
			// currentWidth is never reset, so another build would continue further right.
			Vector3 startingPoint = new Vector3(currentWidth, 0f, 0f);
			GameObject block = Instantiate(gridBlock, startPoint.position + startingPoint, Quaternion.identity);
			block.AddComponent<GridBlock>();
			spawnedPositions.Add(block.transform);
			block.transform.SetParent(parentObject);
			currentWidth += gridBlockWidth;
		}
	}

	void SetReservedSlots()
	{
		SetReservedSlots(initialReservedPositions);
	}

	public void SetReservedSlots(int reservedSlots)
	{
		// Walks down from the last block. With 13 blocks and 5 reserved, indices 12 through 8 are
		// added, so availableGridBlock ends with block 8.
		for (int i = spawnedPositions.Count - 1; i >= spawnedPositions.Count - reservedSlots; i--)
		{
			GridBlock gridBlock = spawnedPositions[i].GetComponent<GridBlock>();
			if (gridBlock != null)
			{
				gridBlock.SetReservedSlot(true);
				AddToAvailablePositions(gridBlock);
			}
		}
	}

	void AddToAvailablePositions(GridBlock block)
	{
		// The Contains check keeps a block from being listed twice when slots are reserved again.
		if (!availableGridBlock.Contains(block.transform))
		{
			availableGridBlock.Add(block.transform);
		}
	}

	public GridBlock GetReservedPositionBlock(int blockPosition)
	{
		int index = 0;

		// Positions below 5 draw a random index from near the end of availableGridBlock, and
		// others take the last entry.
		if (blockPosition < 5)
		{
			index = Random.Range(availableGridBlock.Count - 1, availableGridBlock.Count - 3);
		}
		else
		{
			index = availableGridBlock.Count - 1;
		}

		if (availableGridBlock.Count > 0) //If there is available grid blocks.
		{
			return availableGridBlock[index].GetComponent<GridBlock>();
		}
		else
		{
			Debug.LogError("Reserved grid block is null!!!");
			return null;
		}
	}

	/// <summary>
	/// Unreserves entries from the end down to leftUsedSlots. With 5 entries and leftUsedSlots 2,
	/// entries 4, 3 and 2 are recolored, yet all stay in availableGridBlock.
	/// </summary>
	public void ReleaseLeftReservedPositions(int leftUsedSlots)
	{
		// Indexes availableGridBlock with bounds taken from availableGridBlock.Count.
		for (int i = availableGridBlock.Count - 1; i >= leftUsedSlots; i--)
		{
			GridBlock subBlock = availableGridBlock[i].GetComponent<GridBlock>();
			subBlock.SetReservedSlot(false);
		}
	}

	public void SetShipOnReservedSlot(ShipMain shipMain)
	{
		if (!reservedElements.Contains(shipMain))
		{
			reservedElements.Add(shipMain);
		}
	}

	public void RemoveShipAtReservedSlot(ShipMain shipMain)
	{
		if (reservedElements.Contains(shipMain))
		{
			reservedElements.Remove(shipMain);
		}
	}

	/// <summary>
	/// Only drops the ship from reservedElements and leaves block reservation and colors unchanged.
	/// </summary>
	public void ReleaseReservedSlots(ShipMain shipMain)
	{
		RemoveShipAtReservedSlot(shipMain);
	}
}
