/*
 * Stores one helmet's saved record as three public fields: an identifier, a purchases index and a
 * locked flag. Each method from SetData through SetData11 assigns all three from its arguments, in
 * the same order and without checks.
 */
using System;

[Serializable]
public class OneHelmetSavedData
{
	/// <summary>
	/// Null on a new instance until a SetData call supplies a value, because no constructor sets
	/// it.
	/// </summary>
	public string helmetID;

	public int helmetPurchasesIndex;

	public bool isLocked;

	/// <summary>
	/// Replaces all three fields together, so no value from before the call survives.
	/// </summary>
	public void SetData(string id, int pi, bool l)
	{
		helmetID = id;
		helmetPurchasesIndex = pi;
		isLocked = l;
	}

	public void SetData2(string id, int pi, bool l)
	{
		helmetID = id;
		helmetPurchasesIndex = pi;
		isLocked = l;
	}

	public void SetData3(string id, int pi, bool l)
	{
		helmetID = id;
		helmetPurchasesIndex = pi;
		isLocked = l;
	}

	public void SetData4(string id, int pi, bool l)
	{
		helmetID = id;
		helmetPurchasesIndex = pi;
		isLocked = l;
	}

	public void SetData5(string id, int pi, bool l)
	{
		helmetID = id;
		helmetPurchasesIndex = pi;
		isLocked = l;
	}

	public void SetData6(string id, int pi, bool l)
	{
		helmetID = id;
		helmetPurchasesIndex = pi;
		isLocked = l;
	}

	public void SetData7(string id, int pi, bool l)
	{
		helmetID = id;
		helmetPurchasesIndex = pi;
		isLocked = l;
	}

	/// <summary>
	/// A null id or a negative pi is stored unchanged, the same as in every other SetData method.
	/// </summary>
	public void SetData8(string id, int pi, bool l)
	{
		helmetID = id;
		helmetPurchasesIndex = pi;
		isLocked = l;
	}

	public void SetData9(string id, int pi, bool l)
	{
		helmetID = id;
		helmetPurchasesIndex = pi;
		isLocked = l;
	}

	public void SetData10(string id, int pi, bool l)
	{
		helmetID = id;
		helmetPurchasesIndex = pi;
		isLocked = l;
	}

	public void SetData11(string id, int pi, bool l)
	{
		helmetID = id;
		helmetPurchasesIndex = pi;
		isLocked = l;
	}
}
