/*
 * Carries one event message's Japanese and English text and NPC id, taken from either a main or a
 * sub message record. It also keeps the source record in the matching property, and the other one
 * stays null, so callers can tell where the message came from.
 */
using System;

[Serializable]
public struct EventMessageData
{
    public EventMessageData(MasterSubEventMessage message)
    {
        MessageJP = message.JP;
        MessageEN = message.EN;
        NPC_Id = message.NPC_Id;

        MainEventMsg = null;
        SubEventMsg = message;
    }

    public EventMessageData(MasterMainEventMessage message)
    {
        MessageJP = message.JP;
        MessageEN = message.EN;
        NPC_Id = message.NPC_Id;

        MainEventMsg = message;
        SubEventMsg = null;
    }

    public string MessageJP
    {
        get;
        set;
    }

    public string MessageEN
    {
        get;
        set;
    }

    public string NPC_Id
    {
        get;
        set;
    }

    public MasterMainEventMessage MainEventMsg
    {
        get;
        set;

    }

    public MasterSubEventMessage SubEventMsg
    {
        get;
        set;
    }
}
