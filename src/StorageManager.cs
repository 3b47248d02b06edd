/*
 * Persists the game's local data with ES2 under one folder prefix. The data covers downloaded
 * packages stored as raw bytes with their checksums, the player's profile and picture,
 * configuration, friend and event pictures, messages, and a marker for a finished download.
 * Related values share one file and are told apart by "?tag=" keys. Each call builds a fresh
 * ES2Settings in the shared static field, using one password for package and user data and another
 * for configuration, pictures and messages. Most save methods delete the old file first so that
 * stale tags don't survive, and the load methods rebuild GameManager state from those tags.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Storage manager.
/// </summary>
public class StorageManager
{
	/// <summary>
	/// The settings.
	/// </summary>
	private static ES2Settings settings;

	/// <summary>
	/// The folder.
	/// </summary>
	private static string folder = "QUATELIN/";

	/// <summary>
	/// The user data file.
	/// </summary>
	private static string userDataFile = "UserData";

	/// <summary>
	/// The name of the config data file.
	/// </summary>
	private static string configDataFile = "ConfigData";

	/// <summary>
	/// The name of the message data file.
	/// </summary>
	private static string messageDataFile = "MessageData";

	/// <summary>
	/// The name of the challenge data file.
	/// </summary>
	private static string challengeDataFile = "ChallengeData";

	/// <summary>
	/// Name of the data file.
	/// </summary>
	private static string filesDataFile = "FilesData";

	/// <summary>
	/// The user picture file.
	/// </summary>
	private static string userPictureFile = "UserPicture.png";

	/// <summary>
	/// Saves the package.
	/// </summary>
	/// <param name="package">Package.</param>
	public static void SavePackage(Package package)
	{
		// Deleting first means the raw file holds only this package's bytes.
		if (ES2.Exists(folder + package.Name)) {
			ES2.Delete(folder + package.Name);
		}

		// The bytes are written as they are; only the checksum below uses the encrypted settings.
		ES2.SaveRaw(package.Bytes, folder + package.Name);
	
		settings = new ES2Settings();
		settings.encrypt = true;
		settings.encryptionPassword = "<DATA_ENCRYPTION_PASSWORD>";
		// Each package's checksum is one tag in the shared FilesData file, keyed by the package
		// name. CheckSumFromFileData reads it back.
		ES2.Save(package.CheckSum ,folder + filesDataFile + "?tag=" + package.Name, settings);
	}

	/// <summary>
	/// Loads the package.
	/// </summary>
	/// <returns>The package.</returns>
	/// <param name="packageName">Package name.</param>
	public static byte[] LoadPackage(string packageName, bool decrypt)
	{
		byte[] data = null;

		// Package names are matched with the .dat extension: "track" becomes "track.dat", while
		// "track.dat" stays as it is.
		if (!packageName.Contains(".dat"))
		{
			packageName += ".dat";
		}
	
		if (ES2.Exists(folder)) {
			string[] files = ES2.GetFiles(folder);
			foreach (string file in files) {
				// Only an exact file name from the folder listing counts. With no match, or no
				// folder, the method returns null.
				if (file == packageName) {
					
					if (decrypt)
					{
						// decrypt decides whether the raw bytes pass through
						// EncryptManager.decryptData before being returned.
						data = EncryptManager.decryptData(ES2.LoadRaw(folder + file));
					}
					else
					{
						data = ES2.LoadRaw(folder + file);
					}

					break;
				}
			}
		}
	
		return data;
	}
	/// <summary>
	/// Check the sum.
	/// </summary>
	/// <param name="package">Package.</param>
	public static string CheckSum(Package package)
	{
		// The checksum is computed from the bytes as stored, read with decrypt set to false. A
		// missing package gives null.
		if (StorageManager.Exists(package)) {
			byte[] data = LoadPackage(package.Name, false);
			return EncryptManager.GetChecksum(data);
		}
		else {
			return null;
		}
	}

	/// <summary>
	/// Checks the sum from file data.
	/// </summary>
	/// <returns>The sum from file data.</returns>
	/// <param name="package">Package.</param>
	public static string CheckSumFromFileData(Package package)
	{
		if (StorageManager.Exists(package)) {
			settings = new ES2Settings();
			settings.encrypt = true;
			settings.encryptionPassword = "<DATA_ENCRYPTION_PASSWORD>";
			// Returns the checksum recorded by SavePackage rather than one computed from the
			// current bytes, or null when the package file is absent.
			return ES2.Load<string>(folder + filesDataFile + "?tag=" + package.Name, settings);
		}
		else {
			return null;
		}
	}

	/// <summary>
	/// Exists the specified package.
	/// </summary>
	/// <param name="package">Package.</param>
	public static bool Exists(Package package)
	{
		// Checks the name exactly as given, without the .dat suffix that LoadPackage adds.
		return ES2.Exists(folder + package.Name);
	}

	/// <summary>
	/// Exists the specified name.
	/// </summary>
	/// <param name="name">Name.</param>
	public static bool Exists(string name)
	{
		if (!ES2.Exists(folder)) {
			return false;
		}
		string[] files = ES2.GetFiles(folder);

		foreach (string file in files) {
			// This is a substring match: any file whose name contains the given name counts, so a
			// short name can match a longer file.
			if (file.Contains(name)) {
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Gets the files count.
	/// </summary>
	/// <returns>The files count.</returns>
	public static int GetFilesCount()
	{
		if (ES2.Exists(folder)) {
			// Counts every file in the folder, including profile, config and picture files, not
			// just packages.
			return ES2.GetFiles(folder).Length;
		}
		else {
			return 0;
		}
	}

	/// <summary>
	/// Exists the user data.
	/// </summary>
	public static bool ExistUserData()
	{
		return ES2.Exists(folder + userDataFile);
	}

	/// <summary>
	/// Saves the user data.
	/// </summary>
	public static void SaveUserData()
	{
		settings = new ES2Settings();
		settings.encrypt = true;
		settings.encryptionPassword = "<DATA_ENCRYPTION_PASSWORD>";
		// Deleting the whole file and the picture first means anything not written below is absent
		// on the next load. This covers levelsInfo when LevelsInfo is null, and the picture when
		// Picture is null.
		ES2.Delete(folder + userDataFile);
		ES2.Delete(folder + userPictureFile);
		ES2.Save(GameManager.Player.Id, folder + userDataFile + "?tag=id", settings);
		ES2.Save(GameManager.Player.Name, folder + userDataFile + "?tag=name", settings);
		ES2.Save(GameManager.Player.SurName, folder + userDataFile + "?tag=surName", settings);
		ES2.Save((int)GameManager.Player.CategoryType, folder + userDataFile + "?tag=categoryType", settings);
		ES2.Save(GameManager.Player.ChasisId, folder + userDataFile + "?tag=chasisId", settings);
		ES2.Save(GameManager.Player.Email, folder + userDataFile + "?tag=email", settings);
		ES2.Save(GameManager.Player.FacebookId, folder + userDataFile + "?tag=facebookId", settings);
		ES2.Save(GameManager.Player.Credits, folder + userDataFile + "?tag=credits", settings);
		ES2.Save(GameManager.Player.Gold, folder + userDataFile + "?tag=gold", settings);

		if (GameManager.Player.LevelsInfo != null) {
			string levelInfoAux = string.Empty;
			foreach (LevelInfo levelInfo in GameManager.Player.LevelsInfo) {
				if (levelInfo != null) {
					// Entries are joined with '|' and null slots are skipped. The trailing
					// separator is cut below, so three entries give "a|b|c". ConvertToString
					// output must not contain '|', or the split on load would break an entry
					// apart.
					levelInfoAux += levelInfo.ConvertToString() + "|";		
				}
			}
			
			if (levelInfoAux.Length > 0) {
				levelInfoAux = levelInfoAux.Substring(0, levelInfoAux.Length - 1);
			}

			ES2.Save(levelInfoAux, folder + userDataFile + "?tag=levelsInfo", settings);
		}

		if (GameManager.Player.Picture != null) {
			ES2.SaveImage(GameManager.Player.Picture, folder + userPictureFile);
		}

		ES2.Save(GameManager.Player.Consumible1, folder + userDataFile + "?tag=consumible1", settings);
		ES2.Save(GameManager.Player.Consumible2, folder + userDataFile + "?tag=consumible2", settings);
		ES2.Save(GameManager.Player.Consumible3, folder + userDataFile + "?tag=consumible3", settings);
		ES2.Save(GameManager.Player.Consumible4, folder + userDataFile + "?tag=consumible4", settings);
		ES2.Save(GameManager.Player.Consumible5, folder + userDataFile + "?tag=consumible5", settings);

		// An empty Consumible6 list is saved as an empty string, which loads back as an empty list.
		string consumible6Aux = string.Empty;
		// Consumible6 must not be null here. Its strings are joined the same way and must not
		// contain '|'.
		foreach (string consumible6 in GameManager.Player.Consumible6) {
			consumible6Aux += consumible6 + "|";
		}

		if (consumible6Aux.Length > 0) {
			consumible6Aux = consumible6Aux.Substring(0, consumible6Aux.Length - 1);
		}

		ES2.Save(consumible6Aux, folder + userDataFile + "?tag=consumible6", settings);
		ES2.Save(GameManager.Player.LastMessage, folder + userDataFile + "?tag=lastMessage", settings);
	}

	/// <summary>
	/// Loads the user data.
	/// </summary>
	public static void LoadUserData()
	{
		settings = new ES2Settings();
		settings.encrypt = true;
		settings.encryptionPassword = "<DATA_ENCRYPTION_PASSWORD>";
		// A new User replaces the current player before any tag is read, so a load that fails
		// partway leaves a partly filled player.
		GameManager.Player = new User();
		GameManager.Player.Id = ES2.Load<int>(folder + userDataFile + "?tag=id" , settings);
		GameManager.Player.Name = ES2.Load<string>(folder + userDataFile + "?tag=name", settings);
		GameManager.Player.SurName = ES2.Load<string>(folder + userDataFile + "?tag=surName", settings);
		GameManager.Player.CategoryType = (CategoryType)ES2.Load<int>(folder + userDataFile + "?tag=categoryType", settings);
		GameManager.Player.ChasisId = ES2.Load<string>(folder + userDataFile + "?tag=chasisId", settings);
		GameManager.Player.Email = ES2.Load<string>(folder + userDataFile + "?tag=email", settings);
		GameManager.Player.FacebookId = ES2.Load<string>(folder + userDataFile + "?tag=facebookId", settings);
		GameManager.Player.Credits = ES2.Load<int>(folder + userDataFile + "?tag=credits", settings);
		GameManager.Player.Gold = ES2.Load<int>(folder + userDataFile + "?tag=gold", settings);
		
		string levelInfoAux = string.Empty;
		// levelsInfo is optional, because SaveUserData writes it only when LevelsInfo is not null.
		// Without it, every level keeps its default.
		if (ES2.Exists(folder + userDataFile + "?tag=levelsInfo", settings)) {
			levelInfoAux = ES2.Load<string>(folder + userDataFile + "?tag=levelsInfo", settings);
		}

		// There are always 150 slots, with ids 1 to 150, marked incomplete and zeroed. Stored
		// entries then overwrite slot LevelId - 1, so a stored LevelId outside 1 to 150 throws.
		GameManager.Player.LevelsInfo = new LevelInfo[150];
		for (int i=0; i<150; i++) {
			GameManager.Player.LevelsInfo[i] = new LevelInfo(i + 1, false, 0.0f, 0.0f, string.Empty);
		}
		
		foreach (string levelInfoText in levelInfoAux.Split(new char[] { '|' })) {
			if (levelInfoText != string.Empty) {
				LevelInfo levelInfoFromStorage = new LevelInfo(levelInfoText);
				GameManager.Player.LevelsInfo[levelInfoFromStorage.LevelId - 1] = levelInfoFromStorage;
			}
		}
	
		// Counts completed levels in an unbroken run from level 1, stopping at the first
		// incomplete one or after all 150. Example: levels 1 to 3 complete and level 4 not gives
		// 3, even if level 10 is complete.
		int finishedLevels = 0;
		LevelInfo levelIn = GameManager.Player.GetLevelInfo(finishedLevels + 1);
		while (levelIn.IsComplete) {
			finishedLevels++;
			if (finishedLevels == GameManager.Player.LevelsInfo.Length) break;
			levelIn = GameManager.Player.GetLevelInfo(finishedLevels + 1);
		}

		GameManager.Player.FinishedLevels = finishedLevels;

		// The categoryType read earlier is replaced by one derived from FinishedLevels. 15 or more
		// gives TC_MOURAS, 35 or more gives TC_PISTA, 65 or more gives TC, and fewer than 15 gives
		// TC_PISTA_MOURAS. For example, 40 finished levels give TC_PISTA.
		GameManager.Player.CategoryType = CategoryType.TC_PISTA_MOURAS;
		if (GameManager.Player.FinishedLevels >= 65) {
			GameManager.Player.CategoryType = CategoryType.TC;
		}
		else if (GameManager.Player.FinishedLevels >= 35) {
			GameManager.Player.CategoryType = CategoryType.TC_PISTA;
		}
		else if (GameManager.Player.FinishedLevels >= 15) {
			GameManager.Player.CategoryType = CategoryType.TC_MOURAS;
		}

		// The picture is a separate file outside the tagged user data, and it may be absent.
		if (ES2.Exists(folder + userPictureFile)) {
			GameManager.Player.Picture = ES2.LoadImage(folder + userPictureFile);
		}
		else {
			GameManager.Player.Picture = null;
		}

		GameManager.Player.Consumible1 = ES2.Load<int>(folder + userDataFile + "?tag=consumible1", settings);
		GameManager.Player.Consumible2 = ES2.Load<int>(folder + userDataFile + "?tag=consumible2", settings);
		GameManager.Player.Consumible3 = ES2.Load<int>(folder + userDataFile + "?tag=consumible3", settings);
		GameManager.Player.Consumible4 = ES2.Load<int>(folder + userDataFile + "?tag=consumible4", settings);
		GameManager.Player.Consumible5 = ES2.Load<int>(folder + userDataFile + "?tag=consumible5", settings);

		string consumible6Aux = ES2.Load<string>(folder + userDataFile + "?tag=consumible6", settings);
		GameManager.Player.Consumible6 = new List<string>(); 
		foreach (string consumible6Text in consumible6Aux.Split(new char[] { '|' })) {
			if (consumible6Text != string.Empty)
				GameManager.Player.Consumible6.Add(consumible6Text);
		}

		GameManager.Player.LastMessage = ES2.Load<int>(folder + userDataFile + "?tag=lastMessage", settings);
	}

	/// <summary>
	/// Saves the config data.
	/// </summary>
	public static void SaveConfigData()
	{
		settings = new ES2Settings();
		settings.encrypt = true;
		settings.encryptionPassword = "<CONFIG_ENCRYPTION_PASSWORD>";
		ES2.Delete(folder + configDataFile);
		ES2.Save(GameManager.Configuration.Music, folder + configDataFile + "?tag=music", settings);
		ES2.Save(GameManager.Configuration.Opponents, folder + configDataFile + "?tag=opponents", settings);
		ES2.Save(GameManager.Configuration.Radio, folder + configDataFile + "?tag=radio", settings);
		// AutoBrake is stored under the directionHelp tag, and LoadConfigData reads that same tag,
		// so both must change together.
		ES2.Save(GameManager.Configuration.AutoBrake, folder + configDataFile + "?tag=directionHelp", settings);
		ES2.Save(GameManager.Configuration.AutomaticThrottle, folder + configDataFile + "?tag=automaticThrottle", settings);
		ES2.Save(GameManager.Configuration.Accelerometer, folder + configDataFile + "?tag=accelerometer", settings);
		ES2.Save(GameManager.Configuration.Sensibility, folder + configDataFile + "?tag=sensibility", settings);
	}

	/// <summary>
	/// Loads the config data.
	/// </summary>
	public static void LoadConfigData()
	{
		settings = new ES2Settings();
		settings.encrypt = true;
		settings.encryptionPassword = "<CONFIG_ENCRYPTION_PASSWORD>";
		GameManager.Configuration = new Config();
		GameManager.Configuration.Music = ES2.Load<bool>(folder + configDataFile + "?tag=music", settings);

		// Opponents defaults to 6 when its tag is absent; every other setting is read
		// unconditionally.
		if (ES2.Exists(folder + configDataFile + "?tag=opponents")) {
			GameManager.Configuration.Opponents = ES2.Load<int>(folder + configDataFile + "?tag=opponents", settings);
		}
		else {
			GameManager.Configuration.Opponents = 6;
		}

		GameManager.Configuration.Radio = ES2.Load<bool>(folder + configDataFile + "?tag=radio", settings);
		GameManager.Configuration.AutoBrake = ES2.Load<bool>(folder + configDataFile + "?tag=directionHelp", settings);
		GameManager.Configuration.AutomaticThrottle = ES2.Load<bool>(folder + configDataFile + "?tag=automaticThrottle", settings);
		GameManager.Configuration.Accelerometer = ES2.Load<bool>(folder + configDataFile + "?tag=accelerometer", settings);
		GameManager.Configuration.Sensibility = ES2.Load<float>(folder + configDataFile + "?tag=sensibility", settings);
	}

	/// <summary>
	/// Saves the friend picture.
	/// </summary>
	/// <param name="facebookId">Facebook identifier.</param>
	/// <param name="texture">Texture.</param>
	public static void SaveFriendPicture(string facebookId, Texture2D texture)
	{
		settings = new ES2Settings();
		settings.encrypt = true;
		settings.encryptionPassword = "<CONFIG_ENCRYPTION_PASSWORD>";
		try
		{
			// A null texture saves nothing and leaves any earlier picture in place. Errors are
			// logged and swallowed.
			if (texture != null) {
				ES2.Delete(folder + "Picture" + facebookId + ".png");
				ES2.SaveImage(texture, folder + "Picture" + facebookId + ".png");
			}
		} catch (Exception ex) {
			Debug.LogError(ex.Message);
		}		
	}

	/// <summary>
	/// Saves the event picture.
	/// </summary>
	/// <param name="eventID">Event identifier.</param>
	/// <param name="texture">Texture.</param>
	public static void SaveEventPicture(int eventID, Texture2D texture)
	{
		settings = new ES2Settings();
		settings.encrypt = true;
		settings.encryptionPassword = "<CONFIG_ENCRYPTION_PASSWORD>";
		try
		{
			// Works like SaveFriendPicture, but keyed by event id with a .jpg name.
			if (texture != null) {
				ES2.Delete(folder + "PictureEvent" + eventID.ToString() + ".jpg");
				ES2.SaveImage(texture, folder + "PictureEvent" + eventID.ToString() + ".jpg");
			}
		} catch (Exception ex) {
			Debug.LogError(ex.Message);
		}
	}

	/// <summary>
	/// Loads the friend picture.
	/// </summary>
	/// <returns>The friend picture.</returns>
	/// <param name="facebookID">Facebook I.</param>
	public static Texture2D LoadFriendPicture(string facebookID)
	{
		settings = new ES2Settings();
		settings.encrypt = true;
		settings.encryptionPassword = "<CONFIG_ENCRYPTION_PASSWORD>";
		try
		{
			Texture2D texture = null;
			// Returns null both when no picture was saved for this id and when loading fails.
			if (ES2.Exists(folder + "Picture" + facebookID + ".png"))
			{
				texture = ES2.LoadImage(folder + "Picture" + facebookID + ".png");
			}
			return texture;
		} catch (Exception ex) {
			Debug.LogError(ex.Message);
			return null;
		}
	}

	/// <summary>
	/// Loads the event picture.
	/// </summary>
	/// <returns>The event picture.</returns>
	/// <param name="eventID">Event I.</param>
	public static Texture2D LoadEventPicture(int eventID)
	{
		settings = new ES2Settings();
		settings.encrypt = true;
		settings.encryptionPassword = "<CONFIG_ENCRYPTION_PASSWORD>";
		try
		{
			Texture2D texture = null;
			if (ES2.Exists(folder + "PictureEvent" + eventID.ToString() + ".jpg"))
			{
				texture = ES2.LoadImage(folder + "PictureEvent" + eventID.ToString() + ".jpg");
			}
			return texture;
		} catch (Exception ex) {
			Debug.LogError(ex.Message);
			return null;
		}
	}

	/// <summary>
	/// Saves the message.
	/// </summary>
	/// <param name="message">Message.</param>
	public static void SaveMessage(Message message)
	{
		settings = new ES2Settings();
		settings.encrypt = true;
		settings.encryptionPassword = "<CONFIG_ENCRYPTION_PASSWORD>";
		// Each message has its own file named by its id, with size, background and text stored as
		// tags.
		string key = folder + messageDataFile + message.Id.ToString();		
		ES2.Delete(key);
		ES2.Save(message.Size, key + "?tag=size", settings);
		ES2.Save(message.Background, key + "?tag=background", settings);
		ES2.Save(message.Text, key + "?tag=text", settings);
	}
	
	/// <summary>
	/// Loads the message.
	/// </summary>
	/// <returns>The message.</returns>
	/// <param name="idMensaje">Identifier mensaje.</param>
	public static Message LoadMessage(int idMensaje)
	{
		try
		{
			settings = new ES2Settings();
			settings.encrypt = true;
			settings.encryptionPassword = "<CONFIG_ENCRYPTION_PASSWORD>";
			string key = folder + messageDataFile + idMensaje.ToString();
			Message message = new Message();
			message.Id = idMensaje;
			message.Size = ES2.Load<int>(key + "?tag=size", settings);
			message.Background = ES2.Load<bool>(key + "?tag=background", settings);
			message.Text = ES2.Load<string>(key + "?tag=text", settings);

			// The background image is looked up only when Background is set, in a PictureMessage
			// file with the same id. Without that file, ImageBackground stays unset.
			if (message.Background)
			{
				if (ES2.Exists(folder + "PictureMessage" + message.Id.ToString() + ".png"))
				{
					message.ImageBackground = ES2.LoadImage(folder + "PictureMessage" + message.Id.ToString() + ".png");
				}
			}
			return message;
		} catch (Exception ex) {
			Debug.LogError(ex.Message);
			// Any failure while reading the message yields null after logging.
			return null;
		}
	}

	/// <summary>
	/// Sets all files download.
	/// </summary>
	public static void SetAllFilesDownload()
	{
		settings = new ES2Settings();
		settings.encrypt = true;
		settings.encryptionPassword = "<DATA_ENCRYPTION_PASSWORD>";

		// The marker shares the FilesData file with the package checksums, under the tag id.
		ES2.Save("ALLFILESDOWNLOAD", folder + filesDataFile + "?tag=id", settings);
	}

	/// <summary>
	/// Determines whether this instance is all files download.
	/// </summary>
	/// <returns><c>true</c> if this instance is all files download; otherwise, <c>false</c>.</returns>
	public static bool IsAllFilesDownload()
	{
		try
		{
			settings = new ES2Settings();
			settings.encrypt = true;
			settings.encryptionPassword = "<DATA_ENCRYPTION_PASSWORD>";

			string key = ES2.Load<string>(folder + filesDataFile + "?tag=id", settings);
			
			// Returns true only for the exact marker. A missing or different value, or any load
			// error, gives false.
			if (key == "ALLFILESDOWNLOAD") {
				return true;
			}
			else {
				return false;
			}
		} catch (Exception ex) {
			Debug.LogError(ex.Message);
			return false;
		}
	}
}
