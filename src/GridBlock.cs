/*
 * A single grid cell that records whether it is toggled or reserved and which ship occupies it,
 * and shows these states by tinting its sprite. Start makes it static, hides the sprite, and keeps
 * its original color, its sibling index and its starting position. Reserved cells get their own
 * tint, which ToggleEmptySpaceBlock leaves in place.
 */
using UnityEngine;

public class GridBlock : MonoBehaviour
{
	public bool toggled;
    public bool reserved;
    public ShipMovementController shipMovement;
    public ShipMovementController.ShipInfo shipType;
    public int blockPosition;
    private Vector3 startPosition;
    private SpriteRenderer spriteRenderer;
    private Color originalColor;
    readonly Color proccesingColor = new Color(0.5f, 0.3f, 0.2f, 1);
    readonly Color proccesingColorReserved = new Color(0.45f, 0.25f, 0.7f);
    readonly Color proccesedColor = Color.blue;

	void Start()
	{
        gameObject.isStatic = true;
		spriteRenderer = GetComponent<SpriteRenderer>();
		// The sprite is disabled before the original color is read, so later tints change color
		// without making the block visible.
		DisableBlock();
		originalColor = spriteRenderer.color;
        // The block's position is its index among siblings, so the third child of the parent gets
        // 2.
        blockPosition = transform.GetSiblingIndex();
		startPosition = transform.position;
    }

	void SetColorPosition(Color typeColor)
	{
		// Returns quietly if Start has not yet cached the renderer.
		if (spriteRenderer == null) return;

		if (toggled) spriteRenderer.color = typeColor;
		else spriteRenderer.color = originalColor;
	}

	public void ToggleBlock(bool toggleValue)
    {
        toggled = toggleValue;
		SetColorPosition(proccesingColor);
	}

	public void ToggleEmptySpaceBlock(bool isToggled)
	{
		toggled = isToggled;
		// Snaps the block back to the position recorded at Start.
		transform.position = startPosition;
		if (!reserved)
		{
			SetColorPosition(proccesedColor);
		}
	}

	void DisableBlock()
	{
		spriteRenderer.enabled = false;
	}

	public void ToggleReservedBlock(bool toggleValue)
    {
		toggled = toggleValue;

		// Only reserved blocks are recolored here, and clearing toggled does not restore the
		// original color.
		if (reserved)
		{
			spriteRenderer.color = proccesingColorReserved;
		}
	}

	public void SetShipOnBlock(ShipMovementController ship)
    {
        shipMovement = ship;
        shipType = ship.type;        
    }

    public void ReleaseShip()
    {
        shipMovement = null;
        shipType = ShipMovementController.ShipInfo.None;
    }

	/// <summary>
	/// A block counts as occupied only while a ShipMovementController reference is held;
	/// ReleaseShip clears it and sets type None.
	/// </summary>
	public bool HasShipOnBlock()
    {
        if (shipMovement != null) return true;
        return false;
    }

	public void SetReservedSlot(bool status)
    {
		// The reserved flag is stored even when the renderer is missing; only the recolor is
		// skipped.
		reserved = status;

		if (spriteRenderer == null)
		{
			Debug.LogError("GridBlock renderer is null!!!");
			return;
		}
		if (reserved) //Current reserved slots.
		{
			spriteRenderer.color = proccesingColorReserved;
		}
		else //Restore.
		{
			spriteRenderer.color = originalColor;
		}
    }
}
