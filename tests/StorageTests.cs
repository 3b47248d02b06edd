/*
 * Round-trips the player profile, settings, packages, messages and pictures through
 * StorageManager, and checks EncryptManager's encryption and checksums. Profile tests save with
 * GameManager.SaveUser, wipe User's static fields with ForgetPlayer and reload, so every assert
 * reads what was stored. A 2×1 picture with one colored pixel shows whether the image data
 * survived.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;
using Xunit;

public class StorageTests : GameTest
{
    /// <summary>Clears the profile (its fields are static), so that only what LoadUserData reads is left.</summary>
    static void ForgetPlayer()
    {
        // Value types go back to their default (0 or false), and everything else to null.
        foreach (FieldInfo f in typeof(User).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
            f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
    }

    static Texture2D Picture(Color color)
    {
        Texture2D texture = new Texture2D(2, 1);
        // Only pixel (1, 0) is set, so reading it back checks the contents and not just the size.
        texture.SetPixel(1, 0, color);
        return texture;
    }

    [Fact]
    public void ProfileRoundTripKeepsEveryField()
    {
        User player = Content.NewPlayer(20, CategoryType.TC_MOURAS, "tc-ford-3");
        player.FacebookId = "fb9";
        player.LastMessage = 4;
        player.Consumible6.Add("tc-dodge-2");
        // Index 1 holds level 2, which is read back below as GetLevelInfo(2).
        player.LevelsInfo[1] = new LevelInfo(2, true, 61.5f, 60.25f, "Ana");
        player.Picture = Picture(Color.red);
        GameManager.SaveUser();
        ForgetPlayer();
        StorageManager.LoadUserData();

        User p = GameManager.Player;
        // FacebookId and LastMessage come back as the test set them, and the finished levels and
        // category as given to NewPlayer; the remaining values are those the new profile starts
        // with.
        Assert.Equal(new object[] { 7, "Juan", "Perez", "juan@example.com", "fb9", "tc-ford-3", 30000, 3, 1, 1, 2, 3, 5, 4, 20, CategoryType.TC_MOURAS },
            new object[] { p.Id, p.Name, p.SurName, p.Email, p.FacebookId, p.ChasisId, p.Credits, p.Gold, p.Consumible1, p.Consumible2,
                p.Consumible3, p.Consumible4, p.Consumible5, p.LastMessage, p.FinishedLevels, p.CategoryType });
        // The owned bodies hold the chassis first, then the one added.
        Assert.Equal(new List<string> { "tc-ford-3", "tc-dodge-2" }, p.Consumible6);
        LevelInfo level = p.GetLevelInfo(2);
        Assert.Equal(new object[] { 2, true, 61.5f, 60.25f, "Ana" }, new object[] { level.LevelId, level.IsComplete, level.MyBestTime, level.BestTime, level.UserBestTime });
        // 20 finished levels leave level 21 incomplete, and the array keeps all 150 levels.
        Assert.False(p.GetLevelInfo(21).IsComplete);
        Assert.Equal(150, p.LevelsInfo.Length);
        Assert.Equal(Color.red, p.Picture.GetPixel(1, 0));

        // No picture and no owned bodies: both come back empty.
        p.Picture = null;
        p.Consumible6.Clear();
        GameManager.SaveUser();
        ForgetPlayer();
        StorageManager.LoadUserData();
        Assert.Null(GameManager.Player.Picture);
        Assert.Empty(GameManager.Player.Consumible6);
    }

    [Fact]
    public void FinishedLevelsAreTheRunFromLevelOneAndSetTheCategory()
    {
        // Each finished-level count and the category it implies: up to 14 is TC_PISTA_MOURAS,
        // 15–34 TC_MOURAS, 35–64 TC_PISTA, and 65 or more TC.
        var expected = new Dictionary<int, CategoryType> {
            { 0, CategoryType.TC_PISTA_MOURAS }, { 14, CategoryType.TC_PISTA_MOURAS }, { 15, CategoryType.TC_MOURAS }, { 34, CategoryType.TC_MOURAS },
            { 35, CategoryType.TC_PISTA }, { 64, CategoryType.TC_PISTA }, { 65, CategoryType.TC }, { 150, CategoryType.TC } };
        foreach (var e in expected)
        {
            // Every profile is created with TC_PISTA, so the other rows show that the category
            // follows the count on load.
            Content.NewPlayer(e.Key, CategoryType.TC_PISTA);
            // A level done after a gap does not count.
            if (e.Key < 149) GameManager.Player.GetLevelInfo(e.Key + 2).IsComplete = true;
            // Level key + 2 is marked only below 149, because 151 would lie past the 150 levels.
            GameManager.SaveUser();
            ForgetPlayer();
            StorageManager.LoadUserData();
            Assert.Equal(e.Key, GameManager.Player.FinishedLevels);
            Assert.Equal(e.Value, GameManager.Player.CategoryType);
        }
    }

    [Fact]
    public void SettingsRoundTripAndOpponentsDefaultToSix()
    {
        GameManager.Configuration = new Config { Music = true, Radio = false, AutoBrake = true, AutomaticThrottle = false, Accelerometer = true, Sensibility = 0.75f, Opponents = 12 };
        StorageManager.SaveConfigData();
        // The settings are overwritten with other values before loading, so every value checked
        // must come from storage.
        GameManager.Configuration = new Config { Music = false, Radio = true, AutoBrake = false, AutomaticThrottle = true, Accelerometer = false, Sensibility = 0, Opponents = 9 };
        StorageManager.LoadConfigData();
        Config c = GameManager.Configuration;
        Assert.Equal(new object[] { true, false, true, false, true, 0.75f, 12 },
            new object[] { c.Music, c.Radio, c.AutoBrake, c.AutomaticThrottle, c.Accelerometer, c.Sensibility, c.Opponents });

        // Deleting only the opponents entry makes that setting fall back to 6, while the rest
        // still load.
        ES2.Delete("QUATELIN/ConfigData?tag=opponents");
        StorageManager.LoadConfigData();
        Assert.Equal(6, GameManager.Configuration.Opponents);
        Assert.Equal(0.75f, GameManager.Configuration.Sensibility);
    }

    [Fact]
    public void PackagesAreStoredWithTheirVersions()
    {
        byte[] plain = Encoding.UTF8.GetBytes("circuito 1"), stored = EncryptManager.encryptData(plain);
        Package package = new Package("circuitos.dat", "http://127.0.0.1/circuitos.dat", "V1");
        typeof(Package).GetField("bytes", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(package, stored); // as a download leaves it

        // Before saving, every query reports nothing: no flag, no data, no checksum and no files.
        Assert.False(StorageManager.IsAllFilesDownload());
        Assert.Null(StorageManager.LoadPackage("circuitos", true));
        Assert.Null(StorageManager.CheckSum(package));
        Assert.Null(StorageManager.CheckSumFromFileData(package));
        Assert.False(StorageManager.Exists(package));
        Assert.False(StorageManager.Exists("circuitos"));
        Assert.Equal(0, StorageManager.GetFilesCount());

        StorageManager.SavePackage(package);
        Assert.True(StorageManager.Exists(package));
        Assert.True(StorageManager.Exists("circuitos"));
        Assert.False(StorageManager.Exists("autos"));
        // Without decryption, the stored bytes come back as saved; by the bare name with
        // decryption, the original text comes back.
        Assert.Equal(stored, StorageManager.LoadPackage("circuitos.dat", false));
        Assert.Equal(plain, StorageManager.LoadPackage("circuitos", true));
        // CheckSum is taken over the encrypted bytes, while CheckSumFromFileData returns the
        // version the package was created with.
        Assert.Equal(EncryptManager.GetChecksum(stored), StorageManager.CheckSum(package));
        Assert.Equal("V1", StorageManager.CheckSumFromFileData(package));
        Assert.Equal(2, StorageManager.GetFilesCount()); // the package and FilesData

        // Setting the all-downloaded flag leaves the stored version as it was.
        StorageManager.SetAllFilesDownload();
        Assert.True(StorageManager.IsAllFilesDownload());
        Assert.Equal("V1", StorageManager.CheckSumFromFileData(package));
    }

    [Fact]
    public void MessagesAndPicturesAreKept()
    {
        // Message 12 has a background and message 13 does not; both get a picture file, yet only
        // 12 loads one.
        StorageManager.SaveMessage(new Message(12, 3, true, "Hola", null));
        StorageManager.SaveMessage(new Message(13, 1, false, "Chau", null));
        ES2.SaveImage(Picture(Color.blue), "QUATELIN/PictureMessage12.png");
        ES2.SaveImage(Picture(Color.blue), "QUATELIN/PictureMessage13.png");
        Message m = StorageManager.LoadMessage(12);
        Assert.Equal(new object[] { 12, 3, true, "Hola", Color.blue }, new object[] { m.Id, m.Size, m.Background, m.Text, m.ImageBackground.GetPixel(1, 0) });
        m = StorageManager.LoadMessage(13);
        Assert.Equal(new object[] { 13, 1, false, "Chau", null }, new object[] { m.Id, m.Size, m.Background, m.Text, m.ImageBackground });
        // Message 14 was never saved.
        Assert.Null(StorageManager.LoadMessage(14));

        Assert.Null(StorageManager.LoadFriendPicture("555"));
        StorageManager.SaveFriendPicture("555", Picture(Color.green));
        // Saving null after a picture keeps the earlier picture.
        StorageManager.SaveFriendPicture("555", null);
        Assert.Equal(Color.green, StorageManager.LoadFriendPicture("555").GetPixel(1, 0));

        Assert.Null(StorageManager.LoadEventPicture(4));
        ES2.SaveImage(Picture(Color.yellow), "QUATELIN/PictureEvent4.jpg");
        // Event pictures are read from the same ES2 path that the event result test writes.
        Assert.Equal(Color.yellow, StorageManager.LoadEventPicture(4).GetPixel(1, 0));
    }

    [Fact]
    public void EncryptionRoundTripsAndChecksums()
    {
        byte[] data = Encoding.UTF8.GetBytes("datos del paquete"), encrypted = EncryptManager.encryptData(data);
        Assert.NotEqual(data, encrypted);
        Assert.Equal(data, EncryptManager.decryptData(encrypted));
        // A fixed expected checksum of the ASCII bytes "abc", written as uppercase hex.
        Assert.Equal("BA7816BF8F01CFEA414140DE5DAE2223B00361A396177A9CB410FF61F20015AD", EncryptManager.GetChecksum(Encoding.ASCII.GetBytes("abc")));

        string fileIn = Path.Combine(saveFolder, "in.dat"), fileOut = Path.Combine(saveFolder, "out.dat");
        File.WriteAllBytes(fileIn, data);
        // EncryptFile writes the encrypted file and returns the checksum of what it wrote, and the
        // path overload of GetChecksum agrees with it.
        string checksum = EncryptManager.EncryptFile(fileIn, fileOut);
        Assert.Equal(data, EncryptManager.decryptData(File.ReadAllBytes(fileOut)));
        Assert.Equal(EncryptManager.GetChecksum(File.ReadAllBytes(fileOut)), checksum);
        Assert.Equal(checksum, EncryptManager.GetChecksum(fileOut));
    }
}
