/// <summary>
/// リスナー基底クラス
/// </summary>
public class Listener
{
    /// <summary>
    /// Shared by every Listener&lt;T&gt; and starting at 1. Ids stay distinct only while listeners
    /// are created on one thread.
    /// </summary>
    static long counter = 1;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public Listener()
    {
        Id = counter;
        counter++;
    }

    /// <summary>
    /// イベント名
    /// </summary>
    public string EventType { set ; get ; }

    /// <summary>
    /// Id
    /// </summary>
    public long Id { set; get; }

    /// <summary>
    /// この登録の通知が過ぎたら削除するか
    /// </summary>
    public bool IsOnce { set ; get ; }
}

/// <summary>
/// リスナー
/// </summary>
public class Listener<T> : Listener
{

    public Listener()
    {
    }

    /// <summary>
    /// コールバック
    /// </summary>
    public System.Action<T> Callback { set ; get ; }
}
