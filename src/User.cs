/*
 * Holds the player profile in static fields behind instance properties. Every User instance
 * therefore reads and writes one shared set of values, and a newly created User already shows
 * whatever was last stored. Level data is kept in an array addressed by 1-based level ids.
 */
using UnityEngine;
using System.Collections.Generic;

public class User{

	private static int id;
	private static string name;
	private static string surName;
	private static CategoryType categoryType;
	private static string chasisId;
	private static string email;
	private static string facebookId;
	private static int credits;
	private static int gold;
	/// <summary>
	/// Stays null until assigned. GetLevelInfo and UpdateLevelInfo both need it set beforehand.
	/// </summary>
	private static LevelInfo[] levelsInfo;
	private static Texture2D picture;
	private static int consumible1;
	private static int consumible2;
	private static int consumible3;
	private static int consumible4;
	private static int consumible5;
	/// <summary>
	/// Unlike the other consumables, this one is a list of strings, and it is null until a list is
	/// assigned.
	/// </summary>
	private static List<string> consumible6;
	private static int finishedLevels;
	private static int lastMessage;

	private static float partialLife;
	private static int secondsToLife;
	private static int minutesToLife;

	public int Id {
		get {
			return id;
		}
		set {
			id = value;
		}
	}
	public string Name {
		get {
			return name;
		}
		set {
			name = value;
		}
	}
	public string SurName {
		get {
			return surName;
		}
		set {
			surName = value;
		}
	}
	public CategoryType CategoryType {
		get {
			return categoryType;
		}
		set {
			categoryType = value;
		}
	}
	public string ChasisId {
		get {
			return chasisId;
		}
		set {
			chasisId = value;
		}
	}
	public string Email {
		get {
			return email;
		}
		set {
			email = value;
		}
	}
	public string FacebookId {
		get {
			return facebookId;
		}
		set {
			facebookId = value;
		}
	}
	public int Credits {
		get {
			return credits;
		}
		set {
			credits = value;
		}
	}
	public int Gold {
		get {
			return gold;
		}
		set {
			gold = value;
		}
	}

	public LevelInfo[] LevelsInfo {
		get {
			return levelsInfo;
		}
		set {
			levelsInfo = value;
		}
	}

	public Texture2D Picture{
		get{
			return picture;
		}
		set{
			picture = value;
		}
	}
	public int Consumible1 {
		get {
			return consumible1;
		}
		set {
			consumible1 = value;
		}
	}
	public int Consumible2 {
		get {
			return consumible2;
		}
		set {
			consumible2 = value;
		}
	}
	public int Consumible3 {
		get {
			return consumible3;
		}
		set {
			consumible3 = value;
		}
	}
	public int Consumible4 {
		get {
			return consumible4;
		}
		set {
			consumible4 = value;
		}
	}
	public int Consumible5 {
		get {
			return consumible5;
		}
		set {
			consumible5 = value;
		}
	}
	public List<string> Consumible6 {
		get {
			return consumible6;
		}
		set {
			consumible6 = value;
		}
	}

	public int FinishedLevels {
		get {
			return finishedLevels;
		}
		set {
			finishedLevels = value;
		}
	}

	public int LastMessage {
		get {
			return lastMessage;
		}
		set {
			lastMessage = value;
		}
	}

	/// <summary>
	/// Level id 1 maps to index 0. An id below 1 or above the array length throws
	/// IndexOutOfRangeException.
	/// </summary>
	public LevelInfo GetLevelInfo(int levelId){
		return LevelsInfo [levelId - 1];
	}

	/// <summary>
	/// Overwrites the slot chosen by the level's own LevelId. The array is never grown, so that id
	/// must already fall within 1..Length.
	/// </summary>
	public void UpdateLevelInfo(LevelInfo levelInfo){
		LevelsInfo [levelInfo.LevelId - 1] = levelInfo;
	}

}
