/*
 * Describes one level: stage, circuit, category, difficulty, lap counts for series and final, an
 * objective, prize text, and best and worst classification times. FindLevel looks a level up by id
 * in GameManager.Levels.
 */
using System;
using UnityEngine;

[Serializable]
public class Level
{
    public int id;
    public StageType stage;
    public CircuitType circuit;
    public CategoryType category;
    public float dificultad;
    public int vueltasSerie;
    public int vueltasFinal;
    public ObjetiveType objetive;
    public string premio;

    public float bestClasificationTime;
    public float worseClasificationTime;
    public Level() { }

    public static Level FindLevel(string levelId) {
        // int.Parse throws on a non-numeric id; an id that parses but matches no level returns
        // null, and if ids repeat, the first match wins.
        int levelInt = int.Parse(levelId);

        for (int i = 0; i < GameManager.Levels.Length; i++) {
            if (GameManager.Levels[i].id == levelInt) {
                return GameManager.Levels[i];
            }
        }
        return null;
    }

}
