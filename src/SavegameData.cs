/*
 * Gathers every saved section into one serializable object whose constructor builds each section
 * fresh, sizing the array-based ones from counts held by live singleton controllers.
 */
using System;

namespace Model
{
[System.Serializable]
public class SavegameData
{
	public MainSavedData mainData;

	public TutorialSavedData tutorialData;

	public CatapultSavedData catapultData;

	public ProjectileSavedData projectileData;

	public ShieldsSavedData shieldsData;

	public UpgradesSavedData upgradesData;

	public SkillsSavedData skillsData;

	public HelmetsSavedData helmetsData;

	public StatisticsManager.SavedStatistics statistics;

	/// <summary>
	/// NewDataController, ProjectileControl and SkillsControl instances must already exist, because
	/// their array lengths set the slot counts; for example, five catapult states yield five
	/// catapult entries.
	/// </summary>
	public SavegameData()
	{
		this.mainData = new MainSavedData();
		this.tutorialData = new TutorialSavedData();
		this.catapultData = new CatapultSavedData(Logic.NewDataController.Instance.catapultStates.Length);
		this.projectileData = new ProjectileSavedData(Logic.ProjectileControl.Instance.projectiles.Length);
		this.shieldsData = new ShieldsSavedData(Logic.NewDataController.Instance.shieldStates.Length);
		this.upgradesData = new UpgradesSavedData(Logic.NewDataController.Instance.upgradeStates.Length);
		this.skillsData = new SkillsSavedData(Logic.SkillsControl.Instance.skillCounts.Length);
		this.helmetsData = new HelmetsSavedData(Logic.NewDataController.Instance.helmetStates.Length);
		this.statistics = new StatisticsManager.SavedStatistics();
	}
}
}
