/// <summary>
/// Event channel used as EventNotifier&lt;DataEvent&gt;.Inst by CrudFactory's notifications.
/// </summary>
public class DataEvent : EventNotifier<DataEvent>
{
}
