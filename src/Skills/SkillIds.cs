namespace Brarovan.Skills {
	/// <summary>
	/// Skill ids; the numbers are the ids stored in playerSkills and used by the talent tree.
	/// </summary>
	public enum SkillIds {
		Strike = 0,
		Smash = 1,
		Stoneskin = 2,
		Jumphit = 3,
		Stamina = 4,
		Superman = 5,
		Combo = 6,
		Meditation = 7,
		Cleave = 8,
		CriticalBonus = 9,
		Rage = 10,
		Regen = 11,
		ChainBonus = 13
	}
}
