/*
 * Holds references to a dungeon-detail panel's widgets and exposes calls to lay out its grid and
 * to show or hide its dark backing plate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DungeonsDetial : MonoBehaviour {

	private Transform DarkPlate;
	
	private UILabel TitleLabel;
	
	private Transform SetCardGroup;
	
	private UIButton BtnSCGp;
	
	private Transform ChangeTools;
	
	private UIButton BtnCTs;
	
	private Transform Challenge;
	
	private UIButton BtnC;
	
	private Transform Action;
	
	private UILabel number;
	
	private Transform Award;
	
	private UILabel count1;
	
	private UILabel count2;
	
	private Transform Drop;
	//equipment list
	private Transform equiptp;
	private Transform SummonTemplate,CardTemplate;
	private Transform Grid;
	
	
	
	private int CardCountTotal=10;
	
	
	public void Init(CallBackWithObj exitAni)
	{
		
	}
	
	
	public void InitAll(string  title , CallBack setCardGroup , CallBack changeTools , CallBack challenge ,  int Actions,
	                    int Coin ,int Token ,List<SCardEquipDefaultData> equiplist,SCardPackData pack,CallBackWithObj exitAni)
	{
		
	}
	
	public void Repostion()
	{
		UIGrid grid = Grid.GetComponent<UIGrid>();

		// Repositions the children of the grid's UIGrid component.
		grid.Reposition();
	}
	
	public void NoShadow()
	{
		// Hides the dark backing plate; DoShadow shows it again.
		DarkPlate.gameObject.SetActive(false);
	}
	
	public void DoShadow()
	{
		DarkPlate.gameObject.SetActive(true);
	}
}
