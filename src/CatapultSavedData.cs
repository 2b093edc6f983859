/*
 * Serializable record of the selected catapult plus one entry per catapult, where the array is
 * sized at construction and each entry is updated in place by index.
 */
using System;

[System.Serializable]
public class CatapultSavedData
{
	public int currentCatapult;

	public OneCatapultSavedData[] catapultsData;

	public void SetCurrentCatapult(int index)
	{
		this.currentCatapult = index;
	}

	public void SetCatapultData(int index, string id, int purchasesIndex, int level)
	{
		this.catapultsData[index].Set(id, purchasesIndex, level);
	}

	public CatapultSavedData(int catapultsCount = 0)
	{
		this.catapultsData = new OneCatapultSavedData[catapultsCount];
		for (int i = 0; i < this.catapultsData.Length; i++)
		{
			// Each slot gets its own object up front, so SetCatapultData can call Set on any valid
			// index without creating it first.
			this.catapultsData[i] = new OneCatapultSavedData();
		}
	}
}
