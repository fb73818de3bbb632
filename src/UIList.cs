/*
 * Scroll view that derives its content bounds from the data count and the grid's cell layout
 * rather than from child widgets. When the panel's clip offset changes, Update recomputes the four
 * edge flags against those bounds and asks the grid to reposition, which places renderers only for
 * visible items. Assigning a different data list first returns shown renderers to the grid's
 * cache. Renderer selections fan out to every listener in onRenderSelected.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 列表
/// </summary>
public class UIList : UIScrollView
{
	public UIListGrid dataGrid;
	private List<System.Object> _data = new List<System.Object>();
	public List<CallBackWithObj> onRenderSelected = new List<CallBackWithObj>();
	// Whether the view sits at that edge of the content; updated when the list scrolls.
	public bool m_isTop, m_isBottom, m_isLeft, m_isRight;
	private Vector2 lastClipOff;
	public List<System.Object> data
	{
		get{ return _data; }
		set{
			// Compared by reference: only a new list instance resets renderers, trimming the cache
			// to its count; changing the current list in place does not.
			if(_data != value && dataGrid != null){//长度不一样重置
				dataGrid.resetAllRenderToCache(value.Count);
			}
			_data = value;
		}
	}

	public override Bounds bounds{
		get {	
			// Cached until forceRecalculateBounds clears the flag. Example: horizontal, maxPerLine
			// 3, ten items, 100x50 cells give size 300 by 50*ceil(10/3)=200, centered half that
			// size right of and below the grid's local position.
			if (!mCalculatedBounds)
			{
				mCalculatedBounds = true;
				if(null != data && null != dataGrid)
				{
					Vector3 mmax;

					Vector3 glogalLocalPosition = dataGrid.transform.localPosition;
					Vector3 gridSize;
					if(dataGrid.arrangement == UIGrid.Arrangement.Horizontal){
						gridSize = new Vector3(
							dataGrid.maxPerLine == 0? dataGrid.cellWidth * data.Count :dataGrid.cellWidth*dataGrid.maxPerLine,
							dataGrid.maxPerLine == 0? dataGrid.cellHeight      :dataGrid.cellHeight*Mathf.CeilToInt( data.Count/(float)dataGrid.maxPerLine),
							0);
						glogalLocalPosition.x +=  gridSize.x/2;
						glogalLocalPosition.y -= gridSize.y/2;
					}else{
						gridSize = new Vector3(
							dataGrid.maxPerLine == 0? dataGrid.cellWidth       : dataGrid.cellWidth*Mathf.CeilToInt( data.Count/(float)dataGrid.maxPerLine),
							dataGrid.maxPerLine == 0? dataGrid.cellHeight * data.Count :dataGrid.cellHeight*dataGrid.maxPerLine,
							0);
						glogalLocalPosition.x +=  gridSize.x/2;
						glogalLocalPosition.y -= gridSize.y/2;
					}

					mmax = dataGrid.transform.TransformPoint (glogalLocalPosition);
					Vector3 _localPosition = this.transform.worldToLocalMatrix.MultiplyPoint3x4(mmax);
					mBounds = new Bounds(_localPosition, gridSize);
				}else{
					mBounds = new Bounds(Vector3.zero,Vector3.zero);
				}

			}
			return mBounds;
		}
	}
	public void forceRecalculateBounds(){
		mCalculatedBounds = false;
	}

	/// <summary>
	/// 指定一个列表项被选择
	/// </summary>
	/// <param name="target"></param>
	public void SelectOneRender(UIListRender target)
	{
		foreach (CallBackWithObj item in onRenderSelected) {
			item(target);
		}
	}



	public void refresh(){
		if( dataGrid != null)
		{
			dataGrid.Reposition();
		}
	}

	/// <summary>
	/// update
	/// </summary>
	protected void Update ()
	{
		if( ! Application.isPlaying )
		{
			return;
		}
		
		if( lastClipOff != panel.clipOffset )
		{
			lastClipOff = panel.clipOffset;
			Vector4 clip = panel.finalClipRegion;
			Bounds b = bounds;
			// One-unit tolerance: a clip center y of 0 with height 400 puts the top edge at 200,
			// so bounds max.y 200.5 still counts as top.
			m_isTop = clip.y + clip.w / 2 >= b.max.y - 1f;
			m_isBottom = clip.y - clip.w / 2 <= b.min.y + 1f;
			m_isLeft = clip.x - clip.z / 2 <= b.min.x + 1f;
			m_isRight = clip.x + clip.z / 2 >= b.max.x - 1f;
		}else{
			return;
		}
		refresh();
	}

	public void destory(){
		if(null != dataGrid)
			dataGrid.destory();
		onRenderSelected = null;
	}

	/// <summary>
	/// 构建测试数据
	/// </summary>
	public void buildTestData(){
		if(data.Count == 0){
			for (int i = 0; i < 1003; i++) {
				data.Add(i);
			}
		}
	}

	[ContextMenu("showDL")]
	public void showDataLen(){
		if(_data != null)
			Debug.LogError("data len is " + _data.Count);
	}
}
