// The analytics targets and events of Aether.AnalyticsHelper (TrackEvent / TrackPurchase; AppEvent maps the events).
namespace Aether
{
	public static partial class AnalyticsHelper
	{
		public enum AnalyticsType
		{
			AppsFlyer,
			ALL,
		}

		public enum EventType
		{
			CharacterCreate,
			TutorialComplete,
			CharacterLevelUpWith2,
			CharacterLevelUpWith3,
			CharacterLevelUpWith4,
			CharacterLevelUpWith5,
			CharacterLevelUpWith6,
			CharacterLevelUpWith7,
			CharacterLevelUpWith8,
			CharacterLevelUpWith9,
			CharacterLevelUpWith10,
			CharacterLevelUpWith20,
			CharacterLevelUpWith30,
			CharacterLevelUpWith40,
			CharacterLevelUpWith50,
			CharacterLevelUpWith60,
		}
	}
}
