/*
 * Debug bootstrap that survives scene loads. With no eventId in eventData, it sets IsSkipEvent and
 * runs the game with the profile written over the user data. Otherwise it puts the profile into a
 * UserInfo snapshot, sets event progression and starts debug mode, copying that snapshot in. On
 * each path, HP or stamina at zero or below becomes 100.
 */
using System.Collections;
using UnityEngine;

public class DebugHelper : MonoBehaviour
{
    public DebugProfile profile;
    public EventData eventData;

    UserInfo currentUserInfo;
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
    // Start is called before the first frame update
    void Start()
    {
        if (string.IsNullOrEmpty(eventData.eventId))
        {
            GM.Instance.IsSkipEvent = true;
            GM.Instance.Run(Modify);
        }
        else
        {
            TestEvent();
        }

    }

    public void TestEvent()
    {
        currentUserInfo = GM.Service<UserInfoService>().GetUserInfo();

        if (profile.hp <= 0)
        {
            profile.hp = 100;
        }
        if (profile.stamina <= 0)
        {
            profile.stamina = 100;
        }
        currentUserInfo = new UserInfo
        {
            Exp = profile.exp,
            HP = profile.hp,
            Level = profile.level,
            Stamina = profile.stamina,
            LastMapId = profile.mapData,
            LastPositionX = profile.position.x,
            LastPositionY = profile.position.y,
            LastPositionZ = profile.position.z,
        };

        StartCoroutine(StartTestEvent());
    }
    /// <summary>
    /// Each yield null defers by a frame, so progression is set a frame after TestEvent and debug
    /// mode starts a frame after that.
    /// </summary>
    IEnumerator StartTestEvent()
    {
        yield return null;
        // Sub quests start from minProgress and other events from startProgress.
        if (eventData.IsSubQuest)
        {
            GM.GameEvent.EventProgression = eventData.minProgress;
        }
        else
        {
            GM.GameEvent.EventProgression = eventData.startProgress;
        }
        yield return null;
        GM.Instance.StartGameDebugMode(PrepareUserInfoForEvent);
    }

    /// <summary>
    /// Callback for StartGameDebugMode; it copies the snapshot built in TestEvent onto the UserInfo
    /// it is given.
    /// </summary>
    void PrepareUserInfoForEvent(UserInfo userInfo)
    {
        userInfo.Exp = currentUserInfo.Exp;
        userInfo.HP = currentUserInfo.HP;
        userInfo.Level = currentUserInfo.Level;
        userInfo.Stamina = currentUserInfo.Stamina;
        userInfo.LastMapId = currentUserInfo.LastMapId;
        userInfo.LastPositionX = currentUserInfo.LastPositionX;
        userInfo.LastPositionY = currentUserInfo.LastPositionY;
        userInfo.LastPositionZ = currentUserInfo.LastPositionZ;

        if (userInfo.HP <= 0)
        {
            userInfo.HP = 100;
        }
        if (userInfo.Stamina <= 0)
        {
            userInfo.Stamina = 100;
        }
    }

    /// <summary>
    /// Callback for GM.Instance.Run; it writes the profile straight onto the given UserInfo.
    /// </summary>
    void Modify(UserInfo userInfo)
    {
        userInfo.Exp = profile.exp;
        userInfo.HP = profile.hp;
        userInfo.Level = profile.level;
        userInfo.Stamina = profile.stamina;
        userInfo.LastMapId = profile.mapData;
        userInfo.LastPositionX = profile.position.x;
        userInfo.LastPositionY = profile.position.y;
        userInfo.LastPositionZ = profile.position.z;

        if (userInfo.HP <= 0)
        {
            userInfo.HP = 100;
        }
        if (userInfo.Stamina <= 0)
        {
            userInfo.Stamina = 100;
        }
    }
}
