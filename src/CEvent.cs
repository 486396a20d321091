/// <summary>
/// イベントデータ
/// IDispatcherのdispatchEventでイベント名またはIDと一緒に渡される
/// </summary>
public class CEvent
{
	/// <summary>
	/// イベント名（IDで発行された時は空文字）
	/// </summary>
	public string name { get; private set; }

	/// <summary>
	/// イベントID（名前で発行された時は-1）
	/// </summary>
	public int id { get; private set; }

	/// <summary>
	/// 添付データ
	/// </summary>
	public object data { get; private set; }

	/// <summary>
	/// 発行元
	/// </summary>
	public IDispatcher target { get; set; }

	public CEvent(string name, object data = null)
	{
		this.name = name ?? string.Empty;
		this.id = -1;
		this.data = data;
	}

	public CEvent(int id, object data = null)
	{
		this.name = string.Empty;
		this.id = id;
		this.data = data;
	}
}
