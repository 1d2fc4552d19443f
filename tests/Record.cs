using System;
using System.IO;
using System.Text.Json.Nodes;

/// <summary>The saved record (SaveData.txt) of a data folder: read it, or write one for the next start.</summary>
public static class Record
{
    public static JsonNode Read(string data)
    {
        return JsonNode.Parse(File.ReadAllText(Path.Combine(data, "SaveData.txt")))["pdata"];
    }

    /// <summary>A data folder whose record is a first start's, edited: the next start reads it.</summary>
    public static string Saved(Action<JsonNode> edit)
    {
        string data = Game.NewData();
        Game.Run(data, "");
        JsonNode record = JsonNode.Parse(File.ReadAllText(Path.Combine(data, "SaveData.txt")));
        edit(record["pdata"]);
        File.WriteAllText(Path.Combine(data, "SaveData.txt"), record.ToJsonString());
        return data;
    }
}
