/*
 * Shows one announcement line. Assigning bindData stores the text and refreshes the label at once,
 * and the point sprite is visible only when type is 7.
 */
using UnityEngine;

internal class AnnouncementItem : PopContainer
{


    private UILabel announceContent;
    private UISprite point;
    private void Awake()
    {
        announceContent = Find<UILabel>("Label");
        point = Find<UISprite>("point");
    }

    private int _type;
    public int type
    {
        get { return _type; }
        set { _type = value; }
    }


    private string _bindData;
	public string bindData
	{ 
		set {
            _bindData = value;
            UpdateShow();
		}
	}

    private void UpdateShow()
    {
        // The refresh runs only from the bindData setter, so type must be set before bindData for
        // the point sprite to match it.
        if (type == 7)
        {
            point.gameObject.SetActive(true);
            announceContent.text = _bindData;
        }
        else
        {
            announceContent.text = _bindData;
            point.gameObject.SetActive(false);
        }
    }
}
