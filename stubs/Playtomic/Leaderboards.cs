// Stand-in for Playtomic's Leaderboards server: a local store of saved scores (a JSON file beside the prefs file, else in memory), answered at once.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace Playtomic
{
    public static class Leaderboards
    {
        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };
        private static string memory = "[]";

        public static void Save(PlayerScore score, Action<PResponse> callback)
        {
            List<PlayerScore> saved = Load();
            if (!score.allowduplicates)
            {
                saved.RemoveAll(s => s.table == score.table && s.playerid == score.playerid);
            }
            saved.Add(score);
            string json = JsonSerializer.Serialize(saved, Options);
            if (StorePath == null)
            {
                memory = json;
            }
            else
            {
                File.WriteAllText(StorePath, json);
            }
            if (callback != null)
            {
                callback(new PResponse(true));
            }
        }

        public static void List(PLeaderboardOptions options, Action<List<PlayerScore>, int, PResponse> callback)
        {
            // Returned in save order, not ranked by points as Playtomic returns them.
            List<PlayerScore> scores = Load().FindAll(s => s.table == options.table
                && (string.IsNullOrEmpty(options.playerid) || s.playerid == options.playerid));
            if (callback != null)
            {
                callback(scores, scores.Count, new PResponse(true));
            }
        }

        private static string StorePath
        {
            get { return Engine.prefsPath == null ? null : Path.Combine(Application.persistentDataPath, "playtomic.json"); }
        }

        // Field values are kept as strings, as the game writes them.
        private static List<PlayerScore> Load()
        {
            string json = StorePath == null ? memory : File.Exists(StorePath) ? File.ReadAllText(StorePath) : "[]";
            List<PlayerScore> saved = JsonSerializer.Deserialize<List<PlayerScore>>(json, Options);
            foreach (PlayerScore score in saved)
            {
                foreach (string key in new List<string>(score.fields.Keys))
                {
                    score.fields[key] = score.fields[key] == null ? null : score.fields[key].ToString();
                }
            }
            return saved;
        }
    }
}
