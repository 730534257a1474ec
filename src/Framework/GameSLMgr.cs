/*
 * Saves and loads SaveData as indented JSON in save_<slot>.json files under
 * persistentDataPath/Save, a folder the constructor creates if absent. SaveGame copies fields from
 * a Player. LoadGame stores the file in saveData, copies it back into the Player and fires
 * "startDialogue", whose handler resumes from saveData. LoadSlot reads a slot for display without
 * touching saveData.
 */
using System.IO;
using UnityEngine;

namespace Framework
{
[System.Serializable]
public class SaveData
{
    public string GraphName;
    public string graphNode;
    public int DialogIndex;
    public string Date;
    public int Sanity;
    public string time;
}

public class GameSLMgr : Mgr
{
    public SaveData saveData;
    private string savePath;
    public GameSLMgr(MainProgram gameMain) : base(gameMain)
    {
        savePath = Application.persistentDataPath + "/Save/";
        if (!Directory.Exists(savePath))
        {
            Directory.CreateDirectory(savePath);
        }
    }

    public override void Awake()
    {
        MainProgram.Instance.eventMgr.AddListener("sendIndex", sendIndex);
    }
    public void SaveGame(int SlotIndex, Player player)
    {
       string path = GetSavePath(SlotIndex);
        // DialogIndex is not set here, so files hold 0 for it and a load resumes at the saved
        // node's first line.
        saveData = new SaveData
        {
            GraphName = player.GraphName,
            graphNode = player.graphNode,
            Date = player.GameDate,
            Sanity = player.Sanity,
            time = System.DateTime.Now.ToString()
        };
        string json = JsonUtility.ToJson(saveData, true);
        File.WriteAllText(path, json);
    }

    public void LoadGame(int index, Player player)
    {
        string path = GetSavePath(index);
        if (File.Exists(path))
        {
            string json = File.ReadAllText(path);
            saveData = JsonUtility.FromJson<SaveData>(json);
            UpdatePlayerData(player);
            Debug.Log("已读取存档");
            // saveData is assigned before this event because the handler reads it.
            MainProgram.Instance.eventMgr.TriggerEvent("startDialogue");
        }
        else
        {
            Debug.Log("空存档");
        }
    }
    public void sendIndex()
    {
    }
    public void DeleteSave(int index)
    {
        string path = GetSavePath(index);
        if (File.Exists(path))
        {
            File.Delete(path);
        }
    }

    public void UpdatePlayerData(Player player)
    {
        player.Sanity = saveData.Sanity;
        player.DialogIndex = saveData.DialogIndex;
        player.GameDate = saveData.Date;
        player.GraphName = saveData.GraphName;
        player.graphNode = saveData.graphNode;
    }

    private string GetSavePath(int index)
    {
        // Example: slot 2 gives <persistentDataPath>/Save/save_2.json.
        return Path.Combine(savePath, $"save_{index}.json");
    }
    public SaveData LoadSlot(int index)
    {
        string path = GetSavePath(index);
        // A missing file returns null, which SLslot shows as an empty slot.
        if (File.Exists(path))
        {
            string json = File.ReadAllText(path);
            return JsonUtility.FromJson<SaveData>(json);
        }
        else
            return null;
    }
}
}
