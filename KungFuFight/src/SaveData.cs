/*
 * Holds save data for every local user in one XML-serializable object. UserData is the serialized
 * list. The XmlIgnore properties forward to whichever entry SetUser made active. SetUser must run
 * before those properties are used, because activeData starts null. Setting rumble or volume also
 * pushes the value into the live input manager or the game.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using PixelEngine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace KungFuFight
{
	public class SaveData
	{
		List<UserSaveData> userData = new List<UserSaveData>();
		public List<UserSaveData> UserData { get { return userData; } set { userData = value; } }

		UserSaveData activeData;

		/// <summary>
		/// XmlIgnore keeps these forwarding properties out of the output, so only UserData is
		/// written.
		/// </summary>
		[XmlIgnore]
		public StatsData Stats { get { return activeData.Stats; } }
		[XmlIgnore]
		public bool RumbleEnabled
		{
			get { return activeData.RumbleEnabled; }
			set
			{
				// The setting is applied immediately as well as stored for the active user.
				PixGame.InputManager.RumbleEnabled = value;
				activeData.RumbleEnabled = value;
			}
		}
		[XmlIgnore]
		public float MasterVolume
		{
			get { return activeData.MasterVolume; }
			set
			{
				PixGame.Instance.MasterVolume = value;
				activeData.MasterVolume = value;
			}
		}
		[XmlIgnore]
		public bool TutorialEnabled
		{
			get { return activeData.TutorialEnabled; }
			set { activeData.TutorialEnabled = value; }
		}
		[XmlIgnore]
		public bool ShowHowTo
		{
			get { return activeData.ShowHowTo; }
			set { activeData.ShowHowTo = value; }
		}
		[XmlIgnore]
		public List<string> UnlockedTrophies
		{
			get { return activeData.UnlockedTrophies; }
			set { activeData.UnlockedTrophies = value; }
		}
		[XmlIgnore]
		public List<string> AwardedTrophies
		{
			get { return activeData.AwardedTrophies; }
			set { activeData.AwardedTrophies = value; }
		}
		[XmlIgnore]
		public bool[] MidPointEnabled
		{
			get { return activeData.MidPointEnabled; }
			set { activeData.MidPointEnabled = value; }
		}
		[XmlIgnore]
		public List<string> QuipsQuipped
		{
			get { return activeData.QuipsQuipped; }
			set { activeData.QuipsQuipped = value; }
		}

		public void SetUser(string userName)
		{
			// Names must match exactly; the first entry with that name wins.
			foreach (UserSaveData sd in userData)
			{
				if (sd.UserName == userName)
				{
					activeData = sd;
					return;
				}
			}
			// An unknown name gets a fresh entry with defaults, added to the list so it is saved
			// with the others.
			activeData = new UserSaveData();
			activeData.UserName = userName;
			userData.Add(activeData);
		}
	}

	/// <summary>
	/// One user's settings and progress, each exposed through a public get/set property that
	/// XmlSerializer can read and write.
	/// </summary>
	public class UserSaveData
	{
		string userName = "Guest";
		public string UserName { get { return userName; } set { userName = value; } }

		/// <summary>
		/// These defaults copy the live rumble and volume at construction, so PixGame must already
		/// be set up before any entry is created.
		/// </summary>
		bool rumbleEnabled = PixGame.InputManager.RumbleEnabled;
		public bool RumbleEnabled { get { return rumbleEnabled; } set { rumbleEnabled = value; } }
		float masterVolume = PixGame.Instance.MasterVolume;
		public float MasterVolume { get { return masterVolume; } set { masterVolume = value; } }
		bool tutorialEnabled = true;
		public bool TutorialEnabled { get { return tutorialEnabled; } set { tutorialEnabled = value; } }
		bool showHowTo = true;
		public bool ShowHowTo { get { return showHowTo; } set { showHowTo = value; } }

		List<string> unlockedTrophies = new List<string>();
		public List<string> UnlockedTrophies { get { return unlockedTrophies; } set { unlockedTrophies = value; } }
		List<string> awardedTrophies = new List<string>();
		public List<string> AwardedTrophies { get { return awardedTrophies; } set { awardedTrophies = value; } }

		/// <summary>
		/// Four flags, indexed 0 to 3.
		/// </summary>
		bool[] midPointEnabled = new bool[4];
		public bool[] MidPointEnabled { get { return midPointEnabled; } set { midPointEnabled = value; } }

		StatsData stats = new StatsData();
		public StatsData Stats { get { return stats; } set { stats = value; } }

		List<string> quipsQuipped = new List<string>();
		public List<string> QuipsQuipped { get { return quipsQuipped; } set { quipsQuipped = value; } }
	}
}
