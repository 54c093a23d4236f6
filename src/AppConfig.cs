/*
 * Holds one shared map of string flags keyed by name, which LoadDefault creates once and Get hands
 * out. LoadDefault first reads key=value lines from config.data under persistentDataPath. If that
 * file is absent, it uses built-in defaults, where iOS and other platforms differ only in
 * "redeem". Each boolean property is true only when its stored text is exactly "true". Save writes
 * the current map back to the same file, in the format InitWithString parses.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

[Serializable]
public class AppConfig {
    protected Dictionary<string, string> configs;
    private static AppConfig instance = null;
    private AppConfig() {
        configs = new Dictionary<string, string>();
        if (Application.platform == RuntimePlatform.IPhonePlayer) { //ios
            configs = new Dictionary<string, string>() {
                {"redeem", "false"},
                {"ad", "false"},
                {"hack", "true"}
            }; 
        } else {
            configs = new Dictionary<string, string>() {
                {"redeem", "true"},
                {"ad", "false"},
                {"hack", "true"}
            };
        }
    }

    /// <summary>
    /// Used for file loads, so only keys present in the file exist and every missing flag reads as
    /// false.
    /// </summary>
    private AppConfig(Dictionary<string, string> configs) {
        this.configs = configs;
    }

    private static readonly string SavedFileName = "/config.data";

    private bool valueOf(string v) {
        // A missing key or any other text, such as "True" or "1", gives false.
        return configs.ContainsKey(v) && "true".Equals(configs[v]);
    }
    public bool redeem {
        get { return valueOf("redeem"); }
        // The setter bodies are empty, so any assignment is discarded; values come only from the
        // map.
        private set { }
    }
    public bool ad {
        get { return valueOf("ad"); }
        private set { }
    }
    public bool hack {
        get { return valueOf("hack"); }
        private set { }
    }
    public bool umeng {
        get { return valueOf("umeng"); }
        private set { }
    }
    public string server {
        // The host the redeem and config clients dial; without the key, the address they always dialled.
        get { return configs.ContainsKey("server") ? configs["server"] : "203.0.113.10"; }
        private set { }
    }

    public static AppConfig Get() {
        if (instance == null) {
            // Only non-mobile platforms load here. On iOS and Android the splash runs LoadDefault
            // as the app starts.
            if (Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android) { //单机
                LoadDefault();
            }
        }
        // On iOS and Android this is null until LoadDefault has run.
        return instance;
    }

    public static void LoadDefault() {
        // Once an instance exists, further calls do nothing, so the file is read at most once per
        // run.
        if (instance == null) {
            String savedPath = Application.persistentDataPath + SavedFileName;
            if (File.Exists(savedPath)) {
                using (FileStream sharedFile = new FileStream(savedPath, FileMode.Open)) {
                    StreamReader reader = new StreamReader(sharedFile);
                    AppConfig loaded = new AppConfig(new Dictionary<string, string>());
                    loaded.InitWithString(reader.ReadToEnd());
                    // The instance is set only after parsing completes; if reading throws, the
                    // exception leaves LoadDefault and the fallback below is not reached.
                    instance = loaded;
                }
            }

            // Reached when no saved file exists.
            if (instance == null) {
                instance = new AppConfig();
            }
        }
    }

    public void InitWithString(String config) {
        // Splitting on both characters leaves an empty string between each CR and LF; such entries
        // fail the two-part check below and are skipped.
        String[] lines = config.Split(new char[] { '\r', '\n' });
        foreach (String line in lines) {
            String[] kv = line.Split(new char[] { '=' });
            // A line with no '=' or with two, like "a=b=c", is ignored. A repeated key keeps its
            // last value.
            if (kv.Length == 2) {
                configs[kv[0].Trim()] = kv[1].Trim();
            }
        }
    }

    public void Save() {
        String savedPath = Application.persistentDataPath + SavedFileName;
        // FileMode.Create truncates an existing file, so the file ends up holding exactly the
        // current map.
        using (FileStream sharedFile = new FileStream(savedPath, FileMode.Create)) {
            StreamWriter writer = new StreamWriter(sharedFile);
            foreach (KeyValuePair<string, string> entry in this.configs) {
                writer.WriteLine(entry.Key + "=" + entry.Value);
            }
            // Pushes the writer's buffered text into the stream before the using block closes it.
            writer.Flush();
            sharedFile.Flush();
        }
    }
}
