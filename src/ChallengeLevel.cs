/*
 * Serializable record of one challenge level, with a lookup that finds a level by id in
 * GameManager.ChallengeLevels.
 */
using UnityEngine;

[System.Serializable]
public class ChallengeLevel{

	public int id;
    public StageType stage;
    public CircuitType circuit;
	public int levelNumber;
	public float baseTime;
	public string defaultRacer;

	public static ChallengeLevel FindLevel(string levelId){

		// int.Parse throws on a non-integer string; if no entry matches, the method returns null.
		int id = int.Parse (levelId);

		for (int i=0; i < GameManager.ChallengeLevels.Length; i++){
			if (GameManager.ChallengeLevels[i].id == id)
			{
				return GameManager.ChallengeLevels[i];

			}
		}
		
		return null;
		
	}
}
