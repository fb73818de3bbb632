using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 列表网格
/// </summary>
public class UIListGrid : UIGrid
{
	public UIList list;
	public UIListRender render;
	public CallBackWithObj onInstallOneRender;
	public  CallBackWithObj onUninstallOneRender;
	/// <summary>
	/// 排序方法,方法头必须为public static int  AAA ( object obj1, object obj2 )这种格式
	/// e.x: public static int  Comparison( object obj1, object obj2 ){
	/// 	UserData user1 = (UserData)obj1 ;
	/// 	UserData user2 = (UserData)obj2 ;
	/// 	if( user1.rank > user2.rank )
	/// 		return 1 ;
	/// 	else if( user1.rank < user2.rank )
	/// 		return -1 ;
	/// 	else
	/// 		return string.CompareOrdinal( user2.name ,  user1.name ) ;
	/// }
	/// </summary>
	public System.Comparison<System.Object> sm;
	private System.Comparison<System.Object> _lastSm;


	/// <summary>
	/// 渲染基类缓存
	/// </summary>
	public Stack<UIListRender> renderCache = new Stack<UIListRender>();
	/// <summary>
	/// 显示渲染基类(key是数据源的一个item,value是渲染器)
	/// </summary>
	public Dictionary<object, UIListRender> renderDic = new Dictionary<object, UIListRender>();


	//强制刷新排序
	public void ForceSort(){
		if(null != sm){
			list.data.Sort(sm) ;
			_lastSm = sm ;
		}
	}
	/// <summary>
	/// 重新排序
	/// </summary>
	[ContextMenu("Execute")]
	public override void Reposition ()
	{
		if(list != null){
			// The visible window is the panel's clip rectangle (centre x,y and size z,w) in the
			// scroll view's local space.
			Vector4 clipRegion = list.panel.finalClipRegion;
			Bounds listViewWin = new Bounds(new Vector3(clipRegion.x,clipRegion.y,0),new Vector3(clipRegion.z,clipRegion.w,0));

			//如果有比较函数、并且排序函数发生变化，都要进行排序操作、这里不兼容动态增删item，动态增删请调用forceSort函数
			if( null != sm && sm != _lastSm ){
				list.data.Sort(sm) ;
				_lastSm = sm ;
			}

			//需要显示出来的item的列表
			Dictionary<object, Vector3> newViews = new Dictionary<object, Vector3>();
			// When the data shrank below the number of existing renderers, all of them are
			// recycled and the extras destroyed first.
			if(list.data.Count < renderCache.Count+renderDic.Count){
				resetAllRenderToCache(list.data.Count);
			}
			//循环列表
			for (int i =0;i < list.data.Count;++i){
				//数据列表器
				object bd = list.data[i] ;
				//i在本列表中的respect
				Bounds itemBound;
				//得到Component类型数据在Parent窗口中的位置
				//以左上角为顶点，横向、纵向排列

				//获得资源相对在grid中的位置
				//default: arrangement = Horizontal   maxPerLine = 0
				Vector3 worldTargetPoint = new Vector3 	();
				Vector3 localTargetPoint = new Vector3 	();
				if (arrangement == UIGrid.Arrangement.Horizontal)
				{// 横排
					// Cell i is centred at ((i+0.5)*cellWidth, -cellHeight/2), so cell 2 with a
					// 100 width sits at x=250.
					if(maxPerLine == 0){//非递归模式、无限制长度
						worldTargetPoint = new Vector3 (
							(i+0.5f)   * cellWidth,//x=资源idx*资源宽+半个资源宽，使得资源间挨在一起
							(cellHeight / 2f) * -1, //y=半个资源高度*-1  左上角锚点在窗口最上方、使得资源最上方刚好在grid最上方
							0
						);
					}else{//递归模式、有限制长度
						// With maxPerLine 4, item 5 is in column 1, row 1: ((0.5+1)*w, -(1.5)*h).
						// The division is integer division.
						worldTargetPoint = new Vector3 (
							(0.5f + i % maxPerLine) * cellWidth,//使得最多排列两排、两排同时排列
							(0.5f + Mathf.FloorToInt (i / maxPerLine)) * cellHeight * -1,
							0
						);
					}
				}
				else//竖排
				{ 
					if(maxPerLine == 0){//非递归模式、无限制长度
						worldTargetPoint = new Vector3 (
							0.5f* cellWidth, 
							(i+0.5f) * cellHeight * -1,
							0
						);
					}else{
						worldTargetPoint = new Vector3 (
													(0.5f + Mathf.FloorToInt (i / maxPerLine)) * cellWidth, 
													(0.5f + i % maxPerLine) * cellHeight * -1,
													0
													);
					}
				}

				//在grid中的相对位置添加自身在parent中的位置
				worldTargetPoint.x += transform.localPosition.x;
				worldTargetPoint.y += transform.localPosition.y;

				//转成世界坐标
				Vector3 worldTargetPoint2 = this.transform.TransformPoint (worldTargetPoint);

				//再转到相对于ScrollView的本地坐标里、注意此时只在前两个维度发生偏移
				localTargetPoint = list.transform.worldToLocalMatrix.MultiplyPoint3x4 (worldTargetPoint2);

				//位置与bound的信息转换完毕，包括渲染内容与bound
				itemBound= new Bounds (localTargetPoint, new Vector3 (cellWidth, cellHeight, 0));

				//检测item是否在list的显示范围内
				if(listViewWin.Intersects(itemBound))
				{
					// Data items are dictionary keys, so equal entries (for example the same boxed
					// int twice) share one renderer.
					if( renderDic.ContainsKey( bd ) )
					{
						//已显示的只刷新位置和数据
						renderDic[ bd ].transform.localPosition = worldTargetPoint;
						renderDic[ bd ].installData(bd, this, true);
					}
					else if( !newViews.ContainsKey( bd ) )
					{
						newViews.Add(bd, worldTargetPoint);
					}
				}
				else if( renderDic.ContainsKey( bd ) )
				{
					//存在可移除的bd
					UIListRender _viewB = renderDic[ bd ];
					// Views scrolled out of the window are unbound and pushed onto the pool for
					// reuse.
					renderDic.Remove( bd );
					if( null !=  onUninstallOneRender)
					{
						onUninstallOneRender(_viewB) ;
					}

					//添加到cache中
					_viewB.unInstallData() ;
					renderCache.Push( _viewB ) ;
				}
			}

			//修正显示的渲染内容
			//原有显示内容
			foreach(KeyValuePair<object, Vector3> _kv in newViews)
			{
				UIListRender _renderer ;
				// Renderers are reused from the pool first; a new copy of the template is made
				// only when the pool is empty.
				if(renderCache.Count > 0){//如果有缓存
					//得到一个并放在
					_renderer = renderCache.Pop();
					_renderer.unInstallData();
				}else{
					//生成该预设的副本
					_renderer = (Instantiate(render.gameObject) as GameObject).GetComponent<UIListRender>();
				
					_renderer.init();

					//将渲染器的父亲节点设置成grid节点
					_renderer.transform.parent = this.transform;
					_renderer.transform.localScale = Vector3.one ;
				}
				// Pooled renderers were deactivated by resetAllRenderToCache, so they are turned
				// back on here.
				_renderer.gameObject.SetActive(true);
				//给渲染器设置数据
				//将数据和this作为参数，给渲染器赋值
				_renderer.installData(_kv.Key, this);
				//在字典中维护这个引用
				renderDic.Add(_kv.Key, _renderer);

				//设置好渲染器的位置
				_renderer.transform.localPosition = _kv.Value;

				//执行UI渲染完毕的回调
				if(null != onInstallOneRender)
				{
					onInstallOneRender(_renderer);
				}
			}
			newViews.Clear();
		}
	}


	/// <summary>
	/// 销毁
	/// </summary>
	public void destory ()
	{
		// Both pooled and visible renderers are destroyed here; afterwards Reposition would need a
		// new render template.
		while (renderCache.Count > 0)
		{
			GameObject _o = renderCache.Pop ().gameObject;
			_o.GetComponent<UIListRender> ().destory ();
			Destroy (_o);
		}
		foreach (var item in renderDic.Keys) {
			GameObject _o = renderDic [item].gameObject;
			_o.GetComponent<UIListRender> ().destory ();
			Destroy (_o);
		}
		renderDic.Clear () ;
		onInstallOneRender = null;
		onUninstallOneRender = null;
		render = null;
	}


	/// <summary>
	/// 只把显示出来的pool放会缓存
	/// </summary>
	public void resetAllRenderToCache(int dataCount = int.MaxValue){
		foreach (UIListRender _renderer in renderCache) {
			_renderer.gameObject.SetActive(false);
		}
		foreach (var item in renderDic) {
			if(null != onUninstallOneRender)
			{
				onUninstallOneRender(item.Value);
			}
			item.Value.unInstallData();
			item.Value.gameObject.SetActive(false);
			renderCache.Push(item.Value);
		}
		// Keeps at most dataCount pooled renderers; the default int.MaxValue keeps them all.
		while(renderCache.Count > dataCount){
			//销毁渲染器
			UIListRender _r = renderCache.Pop () ;
			_r.transform.parent = null;
			_r.destory () ;
			Destroy (_r.gameObject);
		}
		renderDic.Clear () ;
	}
}
