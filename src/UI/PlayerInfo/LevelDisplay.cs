
/*
 * Shows a level number and an XP bar, either animated or set at once, and remembers the last level
 * so a level gain adds whole bar fills.
 */
namespace Menu.PlayerInfo
{
	public class LevelDisplay : NamespacedMonoBehaviour
	{
		public AnimatedDisplay display;
		public AnimatedProgressBar bar;

		private int lastLevel;

		public void SetLevel(int level, float xpProgress)
		{
			this.display.SetAnimated(level);

			// Fill whole bar first if neccessary!
			float toProgress = xpProgress + (level - lastLevel);

			// For example, lastLevel 4, level 5 and xpProgress 0.3 give a bar target of 1.3.
			this.bar.SetAnimated(toProgress);

			lastLevel = PlayerData.Level;
		}

		public void SetLevelImmediate(int level, float xpProgress)
		{
			lastLevel = PlayerData.Level;

			this.display.SetImmediate(level);
			this.bar.SetImmediate(xpProgress);
		}
	}
}
