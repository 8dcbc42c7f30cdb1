/*
 * Read access to the main event, sub event and common message master tables. Common messages are
 * localized by the game's language setting, and string builders emit every row id as id="id"
 * pairs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class MessageService
{
    private IMasterCrud<MasterMainEventMessage> mainEventMessageCrud;
    private IMasterCrud<MasterSubEventMessage> subEventMessageCrud;
    private IMasterCrud<MasterCommonMessage> commonMessageCrud;

    /// <summary>
    /// Contructor
    /// </summary>
    public MessageService()
    {
        this.Init();
    }

    /// <summary>
    /// Init Service
    /// </summary>
    public void Init()
    {
        this.mainEventMessageCrud = CrudFactory.GetMasterCrud<MasterMainEventMessage>();
        this.subEventMessageCrud = CrudFactory.GetMasterCrud<MasterSubEventMessage>();
        this.commonMessageCrud = CrudFactory.GetMasterCrud<MasterCommonMessage>();
    }

    public MasterMainEventMessage GetMainEventMessageById(string id)
    {
        return this.mainEventMessageCrud.Find(id);
    }

    public List<MasterMainEventMessage> GetAllMainEventMessage()
    {
        return this.mainEventMessageCrud.GetListAll();
    }

    public MasterSubEventMessage GetSubEventMessageById(string id)
    {
        return this.subEventMessageCrud.Find(id);
    }

    public List<MasterSubEventMessage> GetAllSubEventMessage()
    {
        return this.subEventMessageCrud.GetListAll();
    }

    public MasterCommonMessage GetCommonMessageById(string id)
    {
        return this.commonMessageCrud.Find(id);
    }
    public string GetCommonMessageValueById(string id)
    {
        // A missing id logs an error and returns an empty string, not null.
        MasterCommonMessage message = this.GetCommonMessageById(id);
        if (message == null)
        {
            Debug.LogError("BUG LOCALIZE ID: " + id);
            return string.Empty;
        }
        // Japanese text only for the JP setting; every other language gets the EN field.
        if (GM.GameConfig.Language == GameLanguge.JP)
        {
            return message.JP;
        }
        return message.EN;
    }
    public List<MasterCommonMessage> GetAllCommonMessage()
    {
        return this.commonMessageCrud.GetListAll();
    }

    /// <summary>
    /// GenEventMessagesScript
    /// </summary>
    /// <param name="language"></param>
    /// <returns></returns>
    public string GetEventMessagesScript(GameLanguge language)
    {
        // Emits one pair per row, separated by spaces with a trailing space. Rows A and B give
        // A="A" B="B" .
        List<MasterMainEventMessage> list = this.GetAllMainEventMessage();
        string result = string.Empty;
        for (int i = 0; i < list.Count; i++)
        {
            result += list[i].Id + "=\"" + list[i].Id + "\" ";
            // A row with an empty id is appended first and then logged with its index.
            if (string.IsNullOrEmpty(list[i].Id))
            {
                Logger.LogError("MainEventMSG " + i);
            }
        }
        return result;
    }

    public string GetSubEventMessagesScript(GameLanguge language)
    {
        // Same pair format as GetEventMessagesScript, over the sub event table.
        List<MasterSubEventMessage> list = this.GetAllSubEventMessage();
        string result = string.Empty;
        for (int i = 0; i < list.Count; i++)
        {
            result += list[i].Id + "=\"" + list[i].Id + "\" ";
            if (string.IsNullOrEmpty(list[i].Id))
            {
                Logger.LogError("SUBEventMSG " + i);
            }
        }
        return result;
    }
    public string GetCommonMessagesScript(GameLanguge language)
    {
        // Same pair format, over the common message table.
        List<MasterCommonMessage> list = this.GetAllCommonMessage();
        string result = string.Empty;
        for (int i = 0; i < list.Count; i++)
        {
            result += list[i].Id + "=\"" + list[i].Id + "\" ";
            if (string.IsNullOrEmpty(list[i].Id))
            {
                Logger.LogError("CommonMSG " + i);
            }
        }
        return result;

    }

    public List<string> GetAllRegionId()
    {
        List<string> regionId = new List<string>();
        var result = this.commonMessageCrud.GetListAll();
        foreach (MasterCommonMessage mcm in result)
        {
            // Substring match, so any id containing GlobalDefine.REGION_NAME anywhere is included.
            if (mcm.Id.ToString().Contains(GlobalDefine.REGION_NAME))
            {
                regionId.Add(mcm.Id);
            }
        }
        return regionId;
    }
}
