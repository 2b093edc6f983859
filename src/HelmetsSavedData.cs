/*
 * Holds the saved helmet state: an index for the current helmet and one OneHelmetSavedData record
 * per helmet slot. The constructor sizes the array and fills every slot. After that, the
 * SetCurrentHelmet methods overwrite the index and the SetHelmetData methods pass one slot's
 * values to that slot's record. Values are stored unchanged and nothing is validated.
 */
using System;

[Serializable]
public class HelmetsSavedData
{
	/// <summary>
	/// Stored as given by any SetCurrentHelmet method. It is not checked against the length of
	/// helmetsData, so it may be negative or past the end of the array.
	/// </summary>
	public int currentHelmet;

	public OneHelmetSavedData[] helmetsData;

	/// <summary>
	/// With a count of 3, helmetsData gets length 3 and each slot holds a new record whose helmetID
	/// is null, helmetPurchasesIndex is 0 and isLocked is false. The default of 0 gives an empty
	/// array, and a negative count throws OverflowException.
	/// </summary>
	public HelmetsSavedData(int helmetsCount = 0)
	{
		helmetsData = new OneHelmetSavedData[helmetsCount];
		// Filling every slot here means any SetHelmetData call with an in-range index finds a
		// record instead of null right after construction.
		for (int i = 0; i < helmetsData.Length; i++)
		{
			helmetsData[i] = new OneHelmetSavedData();
		}
	}

	public void SetCurrentHelmet(int v)
	{
		currentHelmet = v;
	}

	public void SetCurrentHelmet2(int v)
	{
		currentHelmet = v;
	}

	public void SetCurrentHelmet3(int v)
	{
		currentHelmet = v;
	}

	public void SetCurrentHelmet4(int v)
	{
		currentHelmet = v;
	}

	/// <summary>
	/// An i outside 0 to helmetsData.Length - 1 throws IndexOutOfRangeException before any record
	/// is changed.
	/// </summary>
	public void SetHelmetData(int i, string id, int pi, bool l)
	{
		helmetsData[i].SetData4(id, pi, l);
	}

	public void SetHelmetData2(int i, string id, int pi, bool l)
	{
		helmetsData[i].SetData5(id, pi, l);
	}

	public void SetCurrentHelmet5(int v)
	{
		currentHelmet = v;
	}

	public void SetCurrentHelmet6(int v)
	{
		currentHelmet = v;
	}

	public void SetHelmetData3(int i, string id, int pi, bool l)
	{
		helmetsData[i].SetData7(id, pi, l);
	}

	public void SetHelmetData4(int i, string id, int pi, bool l)
	{
		helmetsData[i].SetData4(id, pi, l);
	}

	public void SetCurrentHelmet7(int v)
	{
		currentHelmet = v;
	}

	public void SetHelmetData5(int i, string id, int pi, bool l)
	{
		helmetsData[i].SetData11(id, pi, l);
	}

	public void SetCurrentHelmet8(int v)
	{
		currentHelmet = v;
	}

	public void SetCurrentHelmet9(int v)
	{
		currentHelmet = v;
	}

	public void SetHelmetData6(int i, string id, int pi, bool l)
	{
		helmetsData[i].SetData3(id, pi, l);
	}

	public void SetCurrentHelmet10(int v)
	{
		currentHelmet = v;
	}

	public void SetCurrentHelmet11(int v)
	{
		currentHelmet = v;
	}

	public void SetCurrentHelmet12(int v)
	{
		currentHelmet = v;
	}

	public void SetCurrentHelmet13(int v)
	{
		currentHelmet = v;
	}

	public void SetCurrentHelmet14(int v)
	{
		currentHelmet = v;
	}

	/// <summary>
	/// Like every SetHelmetData method, this replaces all three fields of slot i at once. A caller
	/// updating one field must pass the current values of the other two.
	/// </summary>
	public void SetHelmetData7(int i, string id, int pi, bool l)
	{
		helmetsData[i].SetData9(id, pi, l);
	}

	public void SetCurrentHelmet15(int v)
	{
		currentHelmet = v;
	}

	public void SetCurrentHelmet16(int v)
	{
		currentHelmet = v;
	}

	public void SetHelmetData8(int i, string id, int pi, bool l)
	{
		helmetsData[i].SetData2(id, pi, l);
	}

	public void SetHelmetData9(int i, string id, int pi, bool l)
	{
		helmetsData[i].SetData3(id, pi, l);
	}

	public void SetHelmetData10(int i, string id, int pi, bool l)
	{
		helmetsData[i].SetData11(id, pi, l);
	}

	public void SetHelmetData11(int i, string id, int pi, bool l)
	{
		helmetsData[i].SetData7(id, pi, l);
	}

	public void SetHelmetData12(int i, string id, int pi, bool l)
	{
		helmetsData[i].SetData6(id, pi, l);
	}

	public void SetHelmetData13(int i, string id, int pi, bool l)
	{
		helmetsData[i].SetData11(id, pi, l);
	}

	public void SetHelmetData14(int i, string id, int pi, bool l)
	{
		helmetsData[i].SetData7(id, pi, l);
	}

	public void SetCurrentHelmet17(int v)
	{
		currentHelmet = v;
	}

	public void SetHelmetData15(int i, string id, int pi, bool l)
	{
		helmetsData[i].SetData11(id, pi, l);
	}

	/// <summary>
	/// Overwrites whatever an earlier SetCurrentHelmet call stored, so the last call wins.
	/// </summary>
	public void SetCurrentHelmet18(int v)
	{
		currentHelmet = v;
	}
}
