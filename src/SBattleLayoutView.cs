/*
 * Places battle actors on the stage using named marker transforms found under a "BGTexture" child.
 * Init caches the grid and role parents, records each child of "BGTexture" whose name contains
 * "Grid" in layoutPointDic under its name, finds the two player markers, and fills layoutVectorDic
 * with point arrays parsed from a JSON text resource. AddRole picks a position from the actor's
 * concrete type: a single grid marker, the midpoint of two markers, or the side's player marker.
 * It then reparents the actor's spine object under the role parent and scales and faces it. Init
 * must run before AddRole, because every lookup reads the parents and dictionaries Init fills.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System.Xml.XPath;


public class SBattleLayoutView:MonoBehaviour
{
	private GameObject gridParent;
	private GameObject roleParent;

	private Transform leftPlayerPoint;
	private Transform rightPlayerPoint;

	private Vector3 centerOrigin = new Vector3(0,-150,0);
	private float sideOffset = 10;
	private float gridSize = 150;
	private float pixleOffset = 3;

	/// <summary>
	/// Keys are child names; GetPosByIndex looks them up as "L_Grid" or "R_Grid" followed by the
	/// index, e.g. "L_Grid2".
	/// </summary>
	private Dictionary<string,Transform> layoutPointDic = new Dictionary<string, Transform>();
	/// <summary>
	/// Left grids are keyed 0, 1, 2 and so on; right grids are keyed from 100, so right grid 2 is
	/// key 102.
	/// </summary>
	private Dictionary<int,Vector2[]> layoutVectorDic;

	public void Init()
	{
		if(this.gridParent == null)
		{
			this.gridParent = transform.FindChild("GridLayOut").gameObject;
		}

		if(this.roleParent == null)
		{
			this.roleParent = transform.FindChild("RoleLayOut").gameObject;
		}

		Transform bthTF = transform.FindChild("BGTexture");

		if(bthTF != null)
		{
			foreach(Transform type in bthTF)
			{
				// The ContainsKey check keeps the first transform for a repeated name, since
				// Dictionary.Add throws on a duplicate key.
				if(type.name.Contains("Grid") && !this.layoutPointDic.ContainsKey(type.name))
				{
					this.layoutPointDic.Add(type.name, type);
					this.layoutVectorDic = this.GetGridPointDicFromFile();
				}
			}

			this.leftPlayerPoint = bthTF.FindChild("L_Player");
			this.rightPlayerPoint = bthTF.FindChild("R_Player");
		}
	}

	/// <summary>
	/// Each element must have "x" and "y" values whose text int.Parse accepts, so "1.5" would
	/// throw. Non-array or null input logs an error and returns null.
	/// </summary>
	private Vector2[] GetGridVector(JsonData data)
	{
		Vector2[] vector;
		int curveY, curveX;
		
		if(data != null && data.IsArray)
		{
			vector = new Vector2[data.Count];
			
			for(int j = 0; j < data.Count; j++)
			{
				curveX = int.Parse(data[j]["x"].ToString());
				curveY = int.Parse(data[j]["y"].ToString());
				vector[j] = new Vector2((float)curveX, (float)curveY);
			}
			
			return vector;
		}
		else
		{
			Debug.LogError("GetGridVector wrong!~!");
			return null;
		}
	}

	/// <summary>
	/// Returns null when the resource is missing or lacks either "LeftGrids" or "RightGrids". A
	/// grid entry that is not an array is still stored, with a null value.
	/// </summary>
	private Dictionary<int,Vector2[]> GetGridPointDicFromFile()
	{
		string curveC = "Txt/mapPoint0";
		TextAsset curveText = Resources.Load(curveC) as TextAsset;

		if(curveText != null)
		{
			JsonData curveData = UTTools.JsonCovert(curveText.text);

			if(curveData != null && curveData.Contains("LeftGrids") && curveData.Contains("RightGrids"))
			{
				Dictionary<int,Vector2[]> curveD = new Dictionary<int, Vector2[]>();
				JsonData curveLeft = curveData["LeftGrids"];

				if(curveLeft != null && curveLeft.IsArray)
				{
					Vector2[] curveV;

					for(int curveI = 0; curveI < curveLeft.Count; curveI++)
					{
						curveV = this.GetGridVector(curveLeft[curveI]);
						curveD.Add(curveI, curveV);
					}
				}

				JsonData curveRight = curveData["RightGrids"];

				if(curveRight != null && curveRight.IsArray)
				{
					int curveRightI;

					for(curveRightI = 0; curveRightI < curveRight.Count; curveRightI++)
					{
						Vector2[] curveRightV = this.GetGridVector(curveRight[curveRightI]);
						// The +100 offset separates right keys from left keys; a left list of 100
						// or more entries would collide here and Add would throw.
						curveD.Add(curveRightI + 100, curveRightV);
					}
				}

				return curveD;
			}
			else
			{
				return null;
			}
		}
		else
		{
			Debug.LogError("can not find map point info by:" + curveC);
			return null;
		}
	}

	private Dictionary<int,Vector2[]> GetAllPointVector()
	{
		return this.layoutVectorDic;
	}

	/// <summary>
	/// The type test is an exact match, so a subclass of these actor types matches no branch and is
	/// placed at the origin with scale 1.
	/// </summary>
	private void AddRole(SBattleActor actor, enumBSide side, int index)
	{
		GameObject cardobject = actor.GetSpineRole().gameObject;

		if(cardobject == null)
		{
			Debug.LogWarning("can not add Empty!!!");
		}
		else
		{
			Vector3 localPos = Vector3.zero;
			Type curveT = actor.GetType();
			float scale = 1.0F;

			if(curveT == typeof(SCardActor))
			{
				localPos = this.GetGridBottomPosByIndex(side, index);
				scale = actor.GetScale(index);
			}
			else if(curveT == typeof(SSummonActor))
			{
				localPos = this.GetFourGridBottomByIndex(side, index);
				scale = actor.GetScale(index);
			}
			else if(curveT == typeof(SPlayerActor))
			{
				localPos = this.GetGridByPlayerSide(side);
				scale = actor.GetScale(0);
			}

			cardobject.transform.parent = this.roleParent.transform;
			cardobject.transform.localPosition = localPos;
			cardobject.transform.localScale = Vector3.one * scale;

			// Left-side actors are mirrored by a 180° turn around Y; right-side actors keep zero
			// rotation.
			if(side == enumBSide.B_Left)
			{
				cardobject.transform.localEulerAngles = new Vector3(0.0f, 180.0f, 0.0f);

			}
			else
			{
				cardobject.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
			}

			// NGUITools.SetLayer works recursively, so this moves this whole view, including the
			// newly parented actor, to layer 10.
			NGUITools.SetLayer(transform.gameObject, 10);
		}
	}

	/// <summary>
	/// A missing marker logs an error and yields Vector3.zero instead of throwing.
	/// </summary>
	private Vector3 GetPosByIndex(enumBSide side, int index)
	{
		string curveKey = ((side == enumBSide.B_Left) ? "L_Grid" : "R_Grid") + index.ToString();

		if(this.layoutPointDic.ContainsKey(curveKey))
		{
			return this.layoutPointDic[curveKey].localPosition;
		}
		else
		{
			Debug.LogError("can not find :" + curveKey + "Localposition!!!");
			return Vector3.zero;
		}
	}

	private Vector3 GetWorldPosByIndex(enumBSide side, int index)
	{
		string curveKey = ((side == enumBSide.B_Left) ? "L_Grid" : "R_Grid") + index.ToString();

		if(this.layoutPointDic.ContainsKey(curveKey))
		{
			return this.layoutPointDic[curveKey].position;
		}
		else
		{
			Debug.LogError("can not find :" + curveKey + "worldPos!!!");
			return Vector3.zero;
		}
	}

	/// <summary>
	/// Averages marker index and index+3, e.g. index 1 gives the midpoint of "L_Grid1" and
	/// "L_Grid4". If one marker is missing it counts as zero, so the result is half the other
	/// marker's position.
	/// </summary>
	private Vector3 GetTwoPosCenterByIndex(enumBSide side, int index)
	{
		Vector3 curveV1 = this.GetPosByIndex(side, index);
		Vector3 curveV2 = this.GetPosByIndex(side, index + 3);

		return 0.5F * (curveV1 + curveV2);
	}

	private Vector3 GetGridCenterPosByIndex(enumBSide side, int index)
	{
		return this.GetPosByIndex(side, index);
	}

	private Vector3 GetGridBottomPosByIndex(enumBSide side, int index)
	{
		return this.GetPosByIndex(side, index);
	}

	public Vector3 GetFourGridCenterByIndex(enumBSide side, int index)
	{
		return this.GetTwoPosCenterByIndex(side, index);
	}

	private Vector3 GetFourGridBottomByIndex(enumBSide side, int index)
	{
		return this.GetTwoPosCenterByIndex(side, index);
	}

	/// <summary>
	/// Needs Init to have found "L_Player" and "R_Player"; these are local positions relative to
	/// "BGTexture".
	/// </summary>
	private Vector3 GetGridByPlayerSide(enumBSide side)
	{
		return (side == enumBSide.B_Left) ? this.leftPlayerPoint.localPosition : this.rightPlayerPoint.localPosition;
	}
}
