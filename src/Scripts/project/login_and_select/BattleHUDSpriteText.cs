/*
 * Renders a floating battle number as a row of atlas sprites, a sign glyph then one glyph per
 * digit, green when positive, red for negative crits and orange for other negatives. Awake gathers
 * six preset slots, Setup fills them through the static lookups, clones more as needed and centers
 * the row, and Update raises the object until a second has passed, then destroys it.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleHUDSpriteText : PopContainer
{
	public const string CRIT_BG_SPRITE_NAME = "panel_biaojidi";
	
	/// <summary>
	/// Each table is built lazily on its first lookup and shared by all instances.
	/// </summary>
	public static Dictionary<string, string> orangeWords;
	public static Dictionary<string, string> redWords;
	public static Dictionary<string, string> greenWords;
	
	private UISprite critBg;
	
	/// <summary>
	/// Glyph slots in display order: index 0 holds the sign and index i holds digit i-1; the list
	/// only grows.
	/// </summary>
	private List<UISprite> infoTexts = new List<UISprite>();
	
	private UISprite infoTextOri;
	
	/// <summary>
	/// Seconds since the last Setup; Update destroys the object once this exceeds one.
	/// </summary>
	private float continueTime = 0f;
	
	public static string GetOrangeWordSpriteNameByWord(string w) 
	{
		if(orangeWords == null)
		{
			orangeWords = new Dictionary<string, string>();
			orangeWords.Add("+", "word_+cheng");
			orangeWords.Add("-", "word_-cheng");
			orangeWords.Add("0", "word_0cheng");
			orangeWords.Add("1", "word_1cheng");
			orangeWords.Add("2", "word_2cheng");
			orangeWords.Add("3", "word_3cheng");
			orangeWords.Add("4", "word_4cheng");
			orangeWords.Add("5", "word_5cheng");
			orangeWords.Add("6", "word_6cheng");
			orangeWords.Add("7", "word_7cheng");
			orangeWords.Add("8", "word_8cheng");
			orangeWords.Add("9", "word_9cheng");
		}
		
		// Keys cover only '+', '-' and the digits 0-9, so any other string yields an empty sprite
		// name instead of throwing.
		if(orangeWords.ContainsKey(w))
		{
			return orangeWords[w];
		}
		else
		{
			return "";
		}
	}
	
	public static string GetRedWordSpriteNameByWord(string w)
	{
		if(redWords == null)
		{
			redWords = new Dictionary<string, string>();
			redWords.Add("+", "word_+");
			redWords.Add("-", "word_-");
			redWords.Add("0", "word_0");
			redWords.Add("1", "word_1");
			redWords.Add("2", "word_2");
			redWords.Add("3", "word_3");
			redWords.Add("4", "word_4");
			redWords.Add("5", "word_5");
			redWords.Add("6", "word_6");
			redWords.Add("7", "word_7");
			redWords.Add("8", "word_8");
			redWords.Add("9", "word_9");
		}
		
		if(redWords.ContainsKey(w))
		{
			return redWords[w];
		}
		else
		{
			return "";
		}
	}
	
	public static string GetGreenWordSpriteNameByWord(string w)
	{
		if(greenWords == null)
		{
			greenWords = new Dictionary<string, string>();
			greenWords.Add("+", "word_+lv");
			greenWords.Add("-", "word_-lv");
			greenWords.Add("0", "word_0lv");
			greenWords.Add("1", "word_1lv");
			greenWords.Add("2", "word_2lv");
			greenWords.Add("3", "word_3lv");
			greenWords.Add("4", "word_4lv");
			greenWords.Add("5", "word_5lv");
			greenWords.Add("6", "word_6lv");
			greenWords.Add("7", "word_7lv");
			greenWords.Add("8", "word_8lv");
			greenWords.Add("9", "word_9lv");
		}
		
		if(greenWords.ContainsKey(w))
		{
			return greenWords[w];
		}
		else
		{
			return "";
		}
	}
	
	private void Awake () 
	{
		// Expects children named critBg and value0 through value5; value0 also serves as the clone
		// template.
		critBg = Find<UISprite>("critBg");
		critBg.gameObject.SetActive(false);
		
		infoTextOri = Find<UISprite>("value0");		
		
		for(int i=0; i<6; i++)
		{
			infoTexts.Add(Find<UISprite>("value" + i));
		}
	}
	
	private void Update () 
	{
		if(continueTime > 1f)
		{
			gameObject.SetActive(false);
			DestroyUtil.Destroy(gameObject);
		}
		else
		{
			continueTime += Time.deltaTime;
			// Rises 100 units per second whatever the frame rate.
			transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + 100f * Time.deltaTime, transform.localPosition.z);
		}
	}
	
	public void Setup(int s, bool positive, bool crit)
	{
		// The sign comes from the positive flag, not from s, so -25 and 25 render the same digits.
		s = Mathf.Abs(s);
		string ss = s.ToString();
		
		// One slot for the sign plus one per digit: 1234567 needs 8 slots, so two clones are added
		// to the six presets.
		if(infoTexts.Count < ss.Length+1)
		{
			int newCount = ss.Length + 1 - infoTexts.Count;
			for(int i=0; i<newCount; i++)
			{
				infoTexts.Add(GameUITools.AddNewChild<UISprite>(gameObject, infoTextOri));
			}
		}
		
		if(infoTexts.Count < ss.Length+1)
		{
			// Returns without resetting the timer or position if the slots still fall short.
			return;
		}
		else
		{
			List<UISprite> temp = new List<UISprite>();
			
			for(int i=0; i<infoTexts.Count; i++)
			{
				// Clearing every slot first leaves extra slots from a longer earlier number blank;
				// they stay out of temp and the layout.
				infoTexts[i].spriteName = "";
				infoTexts[i].width = 18;
				infoTexts[i].height = 22;
				
				if(i == 0)
				{
					if(positive)
					{
						IconUtils.LoadIcon(infoTexts[i], "BattleTextAtlas", GetGreenWordSpriteNameByWord("+"));
					}
					else
					{
						if(crit)
						{
							IconUtils.LoadIcon(infoTexts[i], "BattleTextAtlas", GetRedWordSpriteNameByWord("-"));
							// Negative crits use larger 22x28 glyphs; all others keep 18x22.
							infoTexts[i].width = 22;
							infoTexts[i].height = 28;
						}
						else
						{
							IconUtils.LoadIcon(infoTexts[i], "BattleTextAtlas", GetOrangeWordSpriteNameByWord("-"));
						}
					}
					
					temp.Add(infoTexts[i]);
				}
				else
				{
					if(ss.Length > i-1)
					{
						if(positive)
						{
							IconUtils.LoadIcon(infoTexts[i], "BattleTextAtlas", GetGreenWordSpriteNameByWord(ss[i-1]+""));
						}
						else
						{
							if(crit)
							{
								IconUtils.LoadIcon(infoTexts[i], "BattleTextAtlas", GetRedWordSpriteNameByWord(ss[i-1]+""));
								infoTexts[i].width = 22;
								infoTexts[i].height = 28;
							}
							else
							{
								IconUtils.LoadIcon(infoTexts[i], "BattleTextAtlas", GetOrangeWordSpriteNameByWord(ss[i-1]+""));
							}
						}
						temp.Add(infoTexts[i]);
					}
				}
			}
			
			// Spacing follows crit alone, so a positive crit gets 22-unit spacing with 18-wide
			// glyphs.
			float infoTextWidth = 18;
			
			if(crit)
			{
				infoTextWidth = 22;
			}
			
			float criBgMargin = infoTextWidth;
			
			float startPos;
			if(temp.Count % 2 == 0)
			{
				// temp.Count/2 is integer division; with 18 spacing and 2 glyphs (value 5),
				// startPos is -9 - 1*18/2 = -18, giving x = -18 and 0.
				startPos = -infoTextWidth/2f - temp.Count/2 * infoTextWidth / 2f;
				for(int i=0; i<temp.Count; i++)
				{
					temp[i].transform.localPosition = new Vector3(startPos + criBgMargin * i, 0f, 0f);
				}
			}
			else
			{
				// With 18 spacing and 3 glyphs (value 25), startPos is -18 - 1*18/2 = -27, giving
				// x = -27, -9 and 9.
				startPos = -infoTextWidth - (temp.Count-1)/2 * infoTextWidth / 2f;
				for(int i=0; i<temp.Count; i++)
				{
					temp[i].transform.localPosition = new Vector3(startPos + criBgMargin * i, 0f, 0f);
				}
			}
		}
		
		continueTime = 0f;
		
		transform.localPosition = new Vector3(0f, 50f, 0f);
	}
}
