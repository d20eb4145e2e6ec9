/*
 * Four quest kinds: kill, item, find and main quests.
 */
namespace Brarovan.Level {
	public enum QuestType
	{
		KillQuest,
		ItemQuest,
		FindQuest,
		MainQuest
	}
}
