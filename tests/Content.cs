/*
 * Supplies the fixed data the tests run on. Register builds a GameSetup on an inactive object,
 * sets all its arrays and only then activates it, while NewPlayer writes GameManager.Player and
 * GameManager.Configuration directly. Skin ids all come from SkinId, so a test can name any body
 * from its category, make and number, and CategoryOfLevel fixes the level ranges Register gives
 * each level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The content that GameSetup's scene holds, made by the tests: 151 levels (1-15 TC, 16-35
/// TC_PISTA, 36-65 TC_MOURAS, the rest TC_PISTA_MOURAS), 13 bodies of each make and category
/// ("tc-chevrolet-1"...; number 13 disabled, price 1000 × number), a product of each type and
/// quality, five challenges and a sprite per circuit.
/// </summary>
public static class Content
{
    public static readonly CategoryType[] Categories = (CategoryType[])Enum.GetValues(typeof(CategoryType));
    public static readonly CarType[] Makes = (CarType[])Enum.GetValues(typeof(CarType));

    /// <summary>
    /// Each bound belongs to the lower range: 15 is TC, 16 and 35 are TC_PISTA, 36 is TC_MOURAS,
    /// and 66 and above are TC_PISTA_MOURAS.
    /// </summary>
    public static CategoryType CategoryOfLevel(int id)
    {
        return id <= 15 ? CategoryType.TC : id <= 35 ? CategoryType.TC_PISTA : id <= 65 ? CategoryType.TC_MOURAS : CategoryType.TC_PISTA_MOURAS;
    }

    /// <summary>
    /// Joins the enum names, lowercases them and turns underscores into hyphens: (TC_PISTA,
    /// CHEVROLET, 3) gives "tc-pista-chevrolet-3".
    /// </summary>
    public static string SkinId(CategoryType category, CarType make, int number)
    {
        return (category + "-" + make + "-" + number).ToLowerInvariant().Replace('_', '-');
    }

    /// <summary>GameSetup in a scene of its own, awake: GameManager holds the content.</summary>
    public static GameSetup Register()
    {
        int circuits = Enum.GetValues(typeof(CircuitType)).Length;
        GameObject g = new GameObject("GameSetup");
        // The object stays inactive while the arrays are filled. In Unity, a component added to an
        // inactive object gets no Awake until activation, so GameSetup wakes at SetActive(true)
        // with the content already in place.
        g.SetActive(false);
        GameSetup setup = g.AddComponent<GameSetup>();
        // Stage and circuit cycle with the id: level 1 gets stage and circuit value 1, objetive is
        // id % 7, and premio for level 3 is "3000".
        setup.levels = Enumerable.Range(1, 151).Select(id => new Level {
            id = id, stage = (StageType)(id % Enum.GetValues(typeof(StageType)).Length), circuit = (CircuitType)(id % circuits),
            category = CategoryOfLevel(id), dificultad = 1, vueltasSerie = 3, vueltasFinal = 5,
            objetive = (ObjetiveType)(id % 7), premio = (1000 * id).ToString(),
            bestClasificationTime = 90, worseClasificationTime = 91 }).ToArray();
        // There is a skin for every category, make and number from 1 to 13; for example (TC, FORD,
        // 2) is "tc-ford-2", named "Piloto FORD 2", with price 2000.
        setup.skins = (from category in Categories from make in Makes from number in Enumerable.Range(1, 13)
                       select new Skin { id = SkinId(category, make, number), carType = make, category = category,
                           pilotNumber = number.ToString(), pilotName = "Piloto " + make + " " + number,
                           texture = new Texture2D(2, 2), price = 1000 * number, enable = number != 13 }).ToArray();
        // A quality with value q gives duration q + 1 and cost 100 × (q + 1); PLATINUM is paid in
        // gold and the rest in cash.
        setup.products = (from ProductType type in Enum.GetValues(typeof(ProductType))
                          from ProductQualityType quality in Enum.GetValues(typeof(ProductQualityType))
                          select new Product { productType = type, productQualityType = quality, duration = (int)quality + 1,
                              moneyType = quality == ProductQualityType.PLATINUM ? MoneyType.GOLD : MoneyType.CASH,
                              cost = 100 * ((int)quality + 1) }).ToArray();
        // Challenge id n uses stage and circuit value n, base time 80 + n and racer tc-ford-n, and
        // sits at array index n − 1.
        setup.challengeLevel = Enumerable.Range(1, 5).Select(id => new ChallengeLevel {
            id = id, stage = (StageType)id, circuit = (CircuitType)id, levelNumber = id, baseTime = 80 + id,
            defaultRacer = SkinId(CategoryType.TC, CarType.FORD, id) }).ToArray();
        setup.circuitSprites = Enumerable.Range(0, circuits).Select(i => new Sprite { name = "circuit" + i }).ToArray();
        g.SetActive(true);
        return setup;
    }

    /// <summary>A saved profile as CreateUserManager starts one, with the given levels finished.</summary>
    public static User NewPlayer(int finishedLevels = 0, CategoryType category = CategoryType.TC, string chasisId = "tc-chevrolet-12")
    {
        User player = new User {
            Id = 7, Name = "Juan", SurName = "Perez", Email = "juan@example.com", FacebookId = "", Credits = 30000, Gold = 3,
            CategoryType = category, ChasisId = chasisId, Consumible1 = 1, Consumible2 = 1, Consumible3 = 2, Consumible4 = 3,
            Consumible5 = 5, Consumible6 = new List<string> { chasisId }, LastMessage = 0, LevelsInfo = new LevelInfo[150] };
        // Level i + 1 counts as finished when i < finishedLevels, so with 3, levels 1, 2 and 3 are
        // finished.
        for (int i = 0; i < 150; i++) player.LevelsInfo[i] = new LevelInfo(i + 1, i < finishedLevels, 0f, 0f, string.Empty);
        GameManager.Player = player;
        GameManager.Configuration = new Config { Music = true, Radio = true, AutoBrake = false, AutomaticThrottle = false,
            Accelerometer = true, Sensibility = 0.5f, Opponents = 6 };
        return player;
    }
}
