using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// Base for field object models; properties that call Notify alert the subscribers registered under
/// that property name.
/// </summary>
[Serializable]
public class BaseObjectModel
{
    /// <summary>
    /// 마스터 아이디
    /// </summary>
    protected string _MasterID;

    /// <summary>
    /// 필드에 놓일 아이디
    /// </summary>
    protected string _ObjectID;

    /// <summary>
    /// 월드 상 장소 정보
    /// </summary>
    private string _Area;

    /// <summary>
    /// 프리팹명. 없으면 마스터 아이디를 사용한다
    /// </summary>
    private string _Prefab;

    /// <summary>
    /// 필드 상에 놓일 위치
    /// </summary>
    private float _PosX, _PosZ, _RotY;

    /// <summary>
    /// 이벤트 트리거
    /// </summary>
    public EventTriggerType _TriggerType;

    /// <summary>
    /// 애니메이션 파일명(파일명에서는 언더바 대신 슬래쉬나 ATriggers로 사용할 수 있다) 강제 애니메이션용
    /// </summary>
    private string _Anim;

    /// <summary>
    /// 연출용 스크립트. 스크립트의 이름을 가지고 Spine을 불러온다
    /// </summary>
    protected string script;

    /// <summary>
    /// MVC
    /// </summary>
    private Dictionary<string, List<Action>> listSubscribe = new Dictionary<string, List<Action>>();

    public BaseObjectModel()
    {

    }

    public string MasterID
    {
        get
        {
            return _MasterID;
        }
    }

    public string ObjectID
    {
        get
        {
            return _ObjectID;
        }
        set
        {
            _ObjectID = value;
        }
    }

    public string Prefab
    {
        get
        {
            return _Prefab;
        }
        set
        {
            _Prefab = value;
        }
    }

    public string Area
    {
        get
        {
            return _Area;
        }
        set
        {
            _Area = value;
            Notify();
        }
    }

    public float PosX
    {
        get
        {
            return _PosX;
        }
        set
        {
            _PosX = value;
            Notify();
        }
    }

    public float PosZ
    {
        get
        {
            return _PosZ;
        }
        set
        {
            _PosZ = value;
            Notify();
        }
    }

    public float RotY
    {
        get
        {
            return _RotY;
        }
        set
        {
            _RotY = value;
            Notify();
        }
    }

    public EventTriggerType TriggerType
    {
        get
        {
            return _TriggerType;
        }
        set
        {
            _TriggerType = value;
            Notify();
        }
    }

    public string Anim
    {
        get
        {
            return _Anim;
        }
        set
        {
            _Anim = value;
            Notify();
        }
    }

    public string Script
    {
        get
        {
            return script;
        }
    }

    /// <summary>
    /// The expression must be a direct member access such as () =&gt; model.Hp, or the cast throws.
    /// The name alone is the key, so same-named properties share callbacks.
    /// </summary>
    public void Subscribe<T>(Expression<Func<T>> memberExpression, System.Action callback, bool update = true)
    {
        MemberExpression body = (MemberExpression)memberExpression.Body;
        var propertyName = body.Member.Name;
        List<System.Action> actions = null;
        if (listSubscribe.ContainsKey(propertyName))
        {
            actions = listSubscribe[propertyName];
        }
        else
        {
            actions = new List<Action>();
            listSubscribe.Add(propertyName, actions);
        }

        actions.Add(callback);
        // By default the callback runs once right away so a new subscriber sees the current value.
        if (update)
        {
            callback.Invoke();
        }
    }

    /// <summary>
    /// Must be called directly from a property setter; the compiler passes the property's name, so
    /// a call in the Hp setter notifies "Hp".
    /// </summary>
    protected void Notify([CallerMemberName] string propertyName = "")
    {

        if (listSubscribe.ContainsKey(propertyName))
        {
            var actions = listSubscribe[propertyName];

            // Callbacks run in subscription order; there is no unsubscribe except clearing all
            // bindings.
            for (var i = 0; i < actions.Count; i++)
            {
                actions[i].Invoke();
            }
        }
    }

    /// <summary>
    /// Drops every subscription on this model, for all properties.
    /// </summary>
    public void ClearBinding()
    {
        listSubscribe.Clear();
    }

}
