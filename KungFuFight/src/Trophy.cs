/*
 * Holds one trophy's display data and progress: name, description, image, flags for whether it is
 * unlocked (revealed) or awarded, and counters for unlocking and achieving. It has no logic of its
 * own. The trophy screens read these values to choose images and text.
 */
namespace KungFuFight
{
    #region Using Directives

    using PixelEngine;

    #endregion Using Directives

    public class Trophy
    {
        /// <summary>
        /// Both thresholds default to 1 and the points value defaults to 10 until a caller sets
        /// them.
        /// </summary>
        private int numberToUnlock = 1;

        private int numberToAchieve = 1;

        private int points = 10;

        private string name;

        private string description;

        private PixImage image;

        private bool unlocked;

        private bool awarded;

        /// <summary>
        /// Progress count that the in-game popup shows as "N of M" against NumberToAchieve, but
        /// only when that target is above 1.
        /// </summary>
        private int numberAcheived;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public PixImage Image
        {
            get { return image; }
            set { image = value; }
        }

        public bool Unlocked
        {
            get { return unlocked; }
            set { unlocked = value; }
        }

        public bool Awarded
        {
            get { return awarded; }
            set { awarded = value; }
        }

        public int NumberToUnlock
        {
            get { return numberToUnlock; }
            set { numberToUnlock = value; }
        }

        public int NumberToAchieve
        {
            get { return numberToAchieve; }
            set { numberToAchieve = value; }
        }

        public int NumberAcheived
        {
            get { return numberAcheived; }
            set { numberAcheived = value; }
        }

        public int Points
        {
            get { return points; }
            set { points = value; }
        }
    }
}
