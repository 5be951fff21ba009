/*
 * Registers as the model with id 21 and, when constructed and on each Reset, clears ItemData's
 * shared default-cloth lookup.
 */
using UnityEngine;
using Interface.Base;

public class ItemModel : EventDispatcher, IModel {
    public const string EVENT_TOUCH_ON_ITEM = "EVENT_TOUCH_ON_ITEM";
    public const string EVENT_CLOSE_ITEM_OBTAIN_PANEL = "EVENT_CLOSE_ITEM_OBTAIN_PANEL";

	//IModel
	public int Id { get { return 21; } }
	public ItemModel()
	{
		Init();
	}
	
	public void Reset() 
	{
		Init();
	}
	
	private void Init()
	{
        ItemData.ResetDefautClothMap();
	}
}
