using UnityEngine;

/// <summary>
/// 列表渲染器基类
/// </summary>
public abstract class UIListRender : MonoBehaviour
{
	/// <summary>
	/// 数据
	/// </summary>
	protected System.Object _data;
	/// <summary>
	/// Holds the bound item until unInstallData clears it in subclasses.
	/// </summary>
	public System.Object data {
		get{ return _data;  }
	}

	/// <summary>
	/// grid
	/// </summary>
	protected UIListGrid _masterGrid;

	/// <summary>
	/// 给渲染器赋值
	/// </summary>
	/// <param name="data">渲染的预设</param>
	/// <param name="onlyRefreshData">只刷新数据</param>
	public virtual void installData(System.Object data, UIListGrid mastG, bool onlyRefreshData = false){
		_data = data ;
		_masterGrid = mastG;
	}

	/// <summary>
	/// Called before a renderer goes back into the pool and again when it is popped, so it has to
	/// be safe to call twice.
	/// </summary>
	public abstract void unInstallData ();

	/// <summary>
	/// 初始化
	/// </summary>
	public virtual void init(){

	}

	/// <summary>
	/// 初始化回调函数
	/// </summary>
	protected virtual void initSelectCallBack(){
		UIButton _btn = gameObject.GetComponent<UIButton>();

		if(_btn == null){
			_btn = gameObject.AddComponent<UIButton>();
		}

		_btn.onClick.Clear();
		// Clearing first stops repeated calls from adding duplicate click handlers.
		_btn.onClick.Add(new EventDelegate(()=>{
			_masterGrid.list.SelectOneRender(this);
		}));
	}

	/// <summary>
	/// 销毁
	/// </summary>
	public abstract void destory ();
}
