/*
 * Builds the flat list of preference key names the game may store, so other code can walk every
 * key in one pass. Get appends fixed option and progress keys, then keys generated from the
 * E_GameType and E_WeaponType enums, achievement indices, gamepad slots and collectibles, and
 * finally the save-file names. GetFileNames yields two full paths per game type under
 * Application.persistentDataPath, and GetShortenedFileNames cuts each down to its bare file name.
 * No state is kept: each call builds a new list, and duplicates are not removed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using UnityEngine;

[SuppressMessage("ReSharper", "RedundantArgumentDefaultValue")]
[SuppressMessage("ReSharper", "RedundantStringFormatCall")]
public static class AllGameKeys
{
    public static IEnumerable<string> Get()
    {
        List<string> agk = new List<string>();

        agk.Add("EOD");
        agk.Add("MissionsUnlocked");
        // Concatenating an int appends its digits, so this key is "MissionsUnlocked0".
        agk.Add("MissionsUnlocked" + 0);
        agk.Add("MissionsUnlocked" + 1);

        agk.Add("OptionsSensitivity");
        agk.Add("OptionsMusicVolume");
        agk.Add("OptionsSubtitles");
        agk.Add("OptionsInvertYAxis");
        agk.Add("OptionsLeftHandAiming");
        agk.Add("OptionsControlScheme");
        agk.Add("OptionsLanguage");

        agk.Add("OptionsXperiaViewPad");

        agk.Add("OptionsFireButtonX");
        agk.Add("OptionsFireButtonY");
        agk.Add("OptionsPauseButtonX");
        agk.Add("OptionsPauseButtonY");
        agk.Add("OptionsWeaponButtonX");
        agk.Add("OptionsWeaponButtonY");
        agk.Add("OptionsMoveStickX");
        agk.Add("OptionsMoveStickY");
        agk.Add("OptionsReloadButtonX");
        agk.Add("OptionsReloadButtonY");
        agk.Add("OptionsRollButtonX");
        agk.Add("OptionsRollButtonY");

        agk.Add("FirstTimeSniffMinigame");
        // KEYS_PER_ROW 2
        AddWeaponInfo(agk);

        // ROWS_OF_DATA NUM_OF_ACHIVMENTS
        // KEYS_PER_ROW 1
        AddAchivments(agk);

        // ROWS_OF_DATA NUM_OF_SLOTS
        // KEYS_PER_ROW 4
        AddSaveSlots(agk);

        // Collectibles
        AddCollectibles(agk);

        // Slots on Disk
        agk.AddRange(GetShortenedFileNames());

        return agk;
    }

    public static IList<string> GetFileNames()
    {
        List<string> fn = new List<string>();

        foreach (E_GameType gameType in Enum.GetValues(typeof(E_GameType)))
        {
            // The enum value is concatenated by its name, followed by slot digit 0 or 1, giving
            // two paths per game type.
            fn.Add(Application.persistentDataPath + "/SaveGame" + gameType + 0);
            fn.Add(Application.persistentDataPath + "/SaveGame" + gameType + 1);
        }

        return fn;
    }

    private static IList<string> GetShortenedFileNames()
    {
        IList<string> fn = GetFileNames();

        List<string> sfn = new List<string>();
        foreach (string s in fn)
        {
            // Strips the persistentDataPath directory, leaving "SaveGame" + type name + slot digit
            // as the key, matching how the list stores other key names.
            string last = System.IO.Path.GetFileNameWithoutExtension(s);
            sfn.Add(last);
        }

        return sfn;
    }

    private static void AddWeaponInfo(IList<string> agk)
    {
        foreach (E_GameType gameType in Enum.GetValues(typeof(E_GameType)))
        {
            // Per game type this adds one Selected key plus a clip and an ammo key per weapon
            // type, so G game types and W weapon types give G × (1 + 2W) keys.
            agk.Add("PlayerDataW" + gameType + "Selected");
            foreach (E_WeaponType weaponType in Enum.GetValues(typeof(E_WeaponType)))
            {
                agk.Add("PlayerDataW" + gameType + weaponType + "clip");
                agk.Add("PlayerDataW" + gameType + weaponType + "ammo");
            }
        }
    }

    private static void AddAchivments(IList<string> agk)
    {
        // One key per achievement index, 0 to NUM_ACHS - 1.
        for (int i = 0; i < Achievements.NUM_ACHS; i++)
        {
            agk.Add("GCAchievement" + i);
        }
    }

    private static void AddSaveSlots(IList<string> agk)
    {
        agk.Add("ConfigLastSaveSlot");
        // Ten gamepad slots with four keys each add 40 keys, after the one ConfigLastSaveSlot key.
        for (int i = 0; i < 10; i++)
        {
            agk.Add("GamepadName" + i);
            agk.Add("GamepadKeys" + i);
            agk.Add("GamepadAxis" + i);
            agk.Add("GamepadLength" + i);
        }
    }

    private static void AddCollectibles(IList<string> agk)
    {
        // Collectible0 through Collectible99, 100 keys.
        for (int i = 0; i < 100; i++)
        {
            agk.Add("Collectible" + i);
        }
    }
}
