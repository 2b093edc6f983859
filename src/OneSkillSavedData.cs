/*
 * Stores one skill's saved record as public fields: an identifier, a count, an upgrade value and a
 * locked flag. Each method from FillData through FillData34 assigns all four fields straight from
 * its arguments, in the same order and without validation. Any of them therefore leaves the record
 * in the same state for the same inputs.
 */
using System;

[Serializable]
public class OneSkillSavedData
{
	/// <summary>
	/// Null on a new instance until a FillData call sets it. The value is stored as given, so a
	/// null or duplicate identifier is kept.
	/// </summary>
	public string skillId;

	/// <summary>
	/// Accepts any int, including zero or negative values, because no bounds apply here.
	/// </summary>
	public int skillCount;

	/// <summary>
	/// Independent of skillCount. Every FillData call sets both, so neither keeps its old value
	/// after a call.
	/// </summary>
	public int skillUpgrade;

	/// <summary>
	/// False on a new instance, since bool fields default to false, until a FillData call passes
	/// true.
	/// </summary>
	public bool isLocked;

	/// <summary>
	/// Replaces all four fields at once. To change only one, pass the existing values of the other
	/// three. For example, FillData(skillId, skillCount + 1, skillUpgrade, isLocked) raises a count
	/// of 4 to 5. In an unchecked context, a count at int.MaxValue would wrap to int.MinValue.
	/// </summary>
	public void FillData(string i, int c, int u, bool l)
	{
		skillId = i;
		skillCount = c;
		skillUpgrade = u;
		isLocked = l;
	}

	public void FillData2(string i, int c, int u, bool l)
	{
		skillId = i;
		skillCount = c;
		skillUpgrade = u;
		isLocked = l;
	}

	public void FillData3(string i, int c, int u, bool l)
	{
		skillId = i;
		skillCount = c;
		skillUpgrade = u;
		isLocked = l;
	}

	public void FillData4(string i, int c, int u, bool l)
	{
		skillId = i;
		skillCount = c;
		skillUpgrade = u;
		isLocked = l;
	}

	public void FillData5(string i, int c, int u, bool l)
	{
		skillId = i;
		skillCount = c;
		skillUpgrade = u;
		isLocked = l;
	}

	public void FillData6(string i, int c, int u, bool l)
	{
		skillId = i;
		skillCount = c;
		skillUpgrade = u;
		isLocked = l;
	}

	public void FillData7(string i, int c, int u, bool l)
	{
		skillId = i;
		skillCount = c;
		skillUpgrade = u;
		isLocked = l;
	}

	public void FillData8(string i, int c, int u, bool l)
	{
		skillId = i;
		skillCount = c;
		skillUpgrade = u;
		isLocked = l;
	}

	public void FillData9(string i, int c, int u, bool l)
	{
		skillId = i;
		skillCount = c;
		skillUpgrade = u;
		isLocked = l;
	}

	public void FillData10(string i, int c, int u, bool l)
	{
		skillId = i;
		skillCount = c;
		skillUpgrade = u;
		isLocked = l;
	}

	public void FillData11(string i, int c, int u, bool l)
	{
		skillId = i;
		skillCount = c;
		skillUpgrade = u;
		isLocked = l;
	}

	public void FillData12(string i, int c, int u, bool l)
	{
		skillId = i;
		skillCount = c;
		skillUpgrade = u;
		isLocked = l;
	}

	public void FillData13(string i, int c, int u, bool l)
	{
		skillId = i;
		skillCount = c;
		skillUpgrade = u;
		isLocked = l;
	}

	public void FillData14(string i, int c, int u, bool l)
	{
		skillId = i;
		skillCount = c;
		skillUpgrade = u;
		isLocked = l;
	}

	/// <summary>
	/// Makes the same assignments as FillData. Calling it twice with different arguments leaves
	/// only the second set of values.
	/// </summary>
	public void FillData15(string i, int c, int u, bool l)
	{
		skillId = i;
		skillCount = c;
		skillUpgrade = u;
		isLocked = l;
	}

	public void FillData16(string i, int c, int u, bool l)
	{
		skillId = i;
		skillCount = c;
		skillUpgrade = u;
		isLocked = l;
	}

	public void FillData17(string i, int c, int u, bool l)
	{
		skillId = i;
		skillCount = c;
		skillUpgrade = u;
		isLocked = l;
	}

	public void FillData18(string i, int c, int u, bool l)
	{
		skillId = i;
		skillCount = c;
		skillUpgrade = u;
		isLocked = l;
	}

	public void FillData19(string i, int c, int u, bool l)
	{
		skillId = i;
		skillCount = c;
		skillUpgrade = u;
		isLocked = l;
	}

	public void FillData20(string i, int c, int u, bool l)
	{
		skillId = i;
		skillCount = c;
		skillUpgrade = u;
		isLocked = l;
	}

	public void FillData21(string i, int c, int u, bool l)
	{
		skillId = i;
		skillCount = c;
		skillUpgrade = u;
		isLocked = l;
	}

	public void FillData22(string i, int c, int u, bool l)
	{
		skillId = i;
		skillCount = c;
		skillUpgrade = u;
		isLocked = l;
	}

	public void FillData23(string i, int c, int u, bool l)
	{
		skillId = i;
		skillCount = c;
		skillUpgrade = u;
		isLocked = l;
	}

	/// <summary>
	/// With arguments ("a", 2, 1, true), the record afterwards reads skillId "a", skillCount 2,
	/// skillUpgrade 1 and isLocked true, whatever it held before.
	/// </summary>
	public void FillData24(string i, int c, int u, bool l)
	{
		skillId = i;
		skillCount = c;
		skillUpgrade = u;
		isLocked = l;
	}

	public void FillData25(string i, int c, int u, bool l)
	{
		skillId = i;
		skillCount = c;
		skillUpgrade = u;
		isLocked = l;
	}

	public void FillData26(string i, int c, int u, bool l)
	{
		skillId = i;
		skillCount = c;
		skillUpgrade = u;
		isLocked = l;
	}

	public void FillData27(string i, int c, int u, bool l)
	{
		skillId = i;
		skillCount = c;
		skillUpgrade = u;
		isLocked = l;
	}

	public void FillData28(string i, int c, int u, bool l)
	{
		skillId = i;
		skillCount = c;
		skillUpgrade = u;
		isLocked = l;
	}

	public void FillData29(string i, int c, int u, bool l)
	{
		skillId = i;
		skillCount = c;
		skillUpgrade = u;
		isLocked = l;
	}

	public void FillData30(string i, int c, int u, bool l)
	{
		skillId = i;
		skillCount = c;
		skillUpgrade = u;
		isLocked = l;
	}

	public void FillData31(string i, int c, int u, bool l)
	{
		skillId = i;
		skillCount = c;
		skillUpgrade = u;
		isLocked = l;
	}

	public void FillData32(string i, int c, int u, bool l)
	{
		skillId = i;
		skillCount = c;
		skillUpgrade = u;
		isLocked = l;
	}

	public void FillData33(string i, int c, int u, bool l)
	{
		skillId = i;
		skillCount = c;
		skillUpgrade = u;
		isLocked = l;
	}

	/// <summary>
	/// Like the other fill methods, it returns nothing and throws nothing of its own, since it only
	/// copies values into fields.
	/// </summary>
	public void FillData34(string i, int c, int u, bool l)
	{
		skillId = i;
		skillCount = c;
		skillUpgrade = u;
		isLocked = l;
	}
}
