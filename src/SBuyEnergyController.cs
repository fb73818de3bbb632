/*
 * Runs the quick energy purchase popup. Init wires close and confirm and hides it. RequestBuy
 * shows it and loads the offer from the server into energyItem, and Confirm posts that offer back
 * as a purchase. The popup destroys itself on close and after any purchase response.
 */
using UnityEngine;
using LitJson;
public class SBuyEnergyController : MonoBehaviour {

	private UIButton closebtn;
	private UIButton confirmbtn;
	private UILabel numValueLabel;
	private UILabel priceValue;
	private GameObject scaleObject;

	private entergyData energyItem;
	public GameObject GetScale()
	{
		return scaleObject;
	}

	public void Init()
	{
		scaleObject = base.transform.FindChild("ScaleObj").gameObject;

		closebtn = UTTools.DeepChildSearch(base.transform,"Close").GetComponent<UIButton>();
		EventDelegate.Add(closebtn.onClick, delegate() {
			Close();
		});

		confirmbtn = UTTools.DeepChildSearch(base.transform,"Confirm").GetComponent<UIButton>();
		EventDelegate.Add(confirmbtn.onClick, delegate() {
			Confirm ();
		});

		UISprite spr = UTTools.DeepChildSearch(base.transform,"blackblock").GetComponent<UISprite>();
		// Twice the screen size in each direction, so the backdrop still covers the screen away
		// from the center.
		spr.width = Screen.width*2;
		spr.height = Screen.height*2;

		numValueLabel = UTTools.DeepChildSearch(base.transform,"numLabel").GetComponent<UILabel>();
		priceValue = UTTools.DeepChildSearch(base.transform,"TipUp").GetComponent<UILabel>();

		gameObject.SetActive(false);
	}

	public void RequestBuy()
	{
		gameObject.SetActive(true);
		PageLoadingView pldv=ControllerManager.GetInstance().GetCommonPageLoadingView();
		pldv.SetLoading(true);

		// Loading is cleared on any response; without goodslist, energyItem stays null and Confirm
		// shows a failure tip.
		HttpClient.GetInstance().Request(ConfigStrings.FAST_BUY_ENERGY,null,res=>{

			pldv.SetLoading(false);
			JsonData json = res.DetailData;
			if(json!=null && json.Contains("goodslist"))
			{
				JsonData detail=json["goodslist"];
				energyItem=new entergyData();
				// Going through ToString before int.Parse reads numbers whether the JSON sends
				// them as numbers or as strings.
				energyItem.id=int.Parse(detail["goodsid"].ToString());
				energyItem.des=detail["desc"].ToString();
				energyItem.packtype=int.Parse(detail["packtype"].ToString());
				energyItem.price=int.Parse(detail["price"].ToString());
				energyItem.pricetype=int.Parse(detail["pricetype"].ToString());
				energyItem.buytype=int.Parse(detail["buytype"].ToString());

				UpdateValue(energyItem.price);
			}

		},false);


	}

	public void UpdateValue(int value)
	{
		if(numValueLabel!=null && priceValue!=null)
		{
			// The quantity is fixed text; only the price comes from the server.
			numValueLabel.text="50";
			priceValue.text = string.Format("花费 {0} 晶钻 购买",value);
		}
	}

	public void Close(){
		Destroy(gameObject);
	}

	public void Confirm()
	{
		if(energyItem==null)
		{
			UTTools.TipsModel("购买失败");
			return;
		}

		WWWForm form = new WWWForm();
		form.AddField("goodsid",energyItem.id);
		form.AddField("packtype",energyItem.packtype);
		form.AddField("price",energyItem.price);
		form.AddField("pricetype",energyItem.pricetype);
		form.AddField("buytype",energyItem.buytype);

		HttpClient.GetInstance().Request(ConfigStrings.STORE_BUYGOODS,form,res=>{
			
			// Status 0 shows a success tip and tells the UI the energy changed; on any status the
			// popup then closes.
			if(res.Status == 0)
			{
				UTTools.TipsModel("购买成功！");
				ItemTipMsg msg = new ItemTipMsg(MsgTipType.ITT_ADDEnergy, MsgOpCode.IOC_MODIFY);
				PlayerController.GetInstance().NotifyUIController(msg);
			}

			Close();
			
		},false);
	}

	/// <summary>
	/// The parsed offer; name is never filled by RequestBuy.
	/// </summary>
	public class entergyData{
		public int id;
		public string name;
		public string des;
		public int buytype;
		public int packtype;
		public int price;
		public int pricetype;
	}
}
