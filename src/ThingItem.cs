/*
 * One row in an item list. SetContent copies an ItemData into the row's bound fields and picks the
 * sprite atlas and the bonus label colour. SetIsSelect separately toggles the check box image.
 */
using UnityEngine;
using UReact;

public class ThingItem:ListItem {
	public ViewAction Click;
	public Image CheckBox;
	public _string ThingItemContent;
	public _string ThingID;
	public _string Clazz;
	public _bool IsSelect;
	public _string ThingPic;
	public _string AddAbility;
	
	public ItemData data;
	
	public Image pic;
	public string model;
	public string AddType;
	public int key_id;
	public bool Can_Up;
	
	public Label AddLabel;
	public Color AddColor;
	public int AddAbility_Val;
	public int ooo;
	
	public int order;
	public override void OnViewEnabled () {
		base.OnViewEnabled ();
	}
	public override void Initialize () {
		base.Initialize ();
	}
	
	public void SetContent(ItemData d){
		data = d;
		// The item name is written to the label only when the test flag is on; model keeps the
		// name either way.
		if (TestData.Instance.IsSetItemName) {
			ThingItemContent.Value = d.name;
		}
		model = d.name;
		pic.GetComponent<UISprite>().atlas = LuckyResourcesPool.Instance.WhichGen(d.name);
		Can_Up = d.can_up;
		// A zero bonus shows no text; a bonus of 5 shows "+5".
		if(d.skillvalue != 0){
			AddAbility.Value = "+"+d.skillvalue;
		}else{
			AddAbility.Value = string.Empty;
		}
		AddAbility_Val = d.skillvalue;
		ThingID.Value = d.id.ToString();
		key_id = d.Key_id;
		IsSelect.Value = d.IsSelect;
		Clazz.Value = d.clazz;
		ThingPic.Value = d.src;
		AddType = d.skill;
		SetColor(AddType);
		ooo = d.order;
	}
	
	/// <summary>
	/// The check box is driven only here and not by SetContent, so callers need both calls to show
	/// a selected row.
	/// </summary>
	public void SetIsSelect(ItemData sel){
		if(sel.IsSelect){
			CheckBox.Activate();
		}else{
			CheckBox.Deactivate();
		}
	}
	
	/// <summary>
	/// Types other than shoot, block or steal leave the colour as it was.
	/// </summary>
	public void SetColor(string type){
		switch(type){
		case "shoot":
			AddLabel.Color = new Color(.117f,.957f,.125f);
			AddLabel.GetComponent<UIWidget>().color = new Color(.117f,.957f,.125f);
			break;
		case "block":
			AddLabel.Color = new Color(1f,.545f,.008f);
			AddLabel.GetComponent<UIWidget>().color = new Color(1f,.545f,.008f);
			break;
		case "steal":
			AddLabel.Color = new Color(1f,.937f,.239f);
			AddLabel.GetComponent<UIWidget>().color = new Color(1f,.937f,.239f);
			break;
		}
	}
}
