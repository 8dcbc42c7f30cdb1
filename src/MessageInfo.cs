/*
 * Turns a main, sub or common message row into one language-resolved MessageInfo value. The JP
 * branch picks the Japanese text, and every other GameLanguge value falls through to English. The
 * main and sub constructors also look up the speaker's name in common messages through
 * MessageService, so that service must be available when they run. If no common entry exists, Name
 * stays an empty string.
 */
using UnityEngine;

public struct MessageInfo
{
    public MessageInfo(MasterMainEventMessage data, GameLanguge language)
    {
        Id = data.Id;
        NPC_Id = data.NPC_Id;
        // Main event messages have no progress, so it is fixed at 0. The sub-message constructor
        // copies data.Progress instead.
        Progress = 0;
        Image = data.Image;
        Message = string.Empty;
        Name = string.Empty;
        // The NPC_Id just copied is used as the common message id for the speaker name. A null
        // result leaves Name empty.
        var nameCommon = GM.Service<MessageService>().GetCommonMessageById(NPC_Id);
        if (language == GameLanguge.JP)
        {
            Message = data.JP;
            if(nameCommon != null)
                Name = nameCommon.JP;
        }
        else
        {
            Message = data.EN;
            if(nameCommon != null)
                Name = nameCommon.EN;
        }
    }

    public MessageInfo(MasterSubEventMessage data, GameLanguge language)
    {
        Id = data.Id;
        NPC_Id = data.NPC_Id;
        Progress = data.Progress;
        Image = data.Image;
        Message = string.Empty;
        Name = string.Empty;
        var nameCommon = GM.Service<MessageService>().GetCommonMessageById(NPC_Id);
        if (language == GameLanguge.JP)
        {
            Message = data.JP;
            if(nameCommon != null)
                Name = nameCommon.JP;
        }
        else
        {
            Message = data.EN;
            if(nameCommon != null)
                Name = nameCommon.EN;
        }
    }

    /// <summary>
    /// Common messages have no speaker, so NPC_Id, Image and Name are set to null rather than empty
    /// strings.
    /// </summary>
    public MessageInfo(MasterCommonMessage data, GameLanguge language)
    {
        Id = data.Id;
        NPC_Id = null;
        Progress = 0;
        Image = null;
        if(language == GameLanguge.JP)
            Message = data.JP;
        else
            Message = data.EN;
        Name = null;
    }

    public string Id { get; set; }
    public string NPC_Id { get; set; }
    public int Progress { get; set; }
    public string Image { get; set; }
    public string Message { get; set; }
    public string Name { get; set; }
}
