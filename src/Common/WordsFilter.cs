/*
 * Masks or detects blocked words in text using two word lists, both built lazily from template
 * entries whose type1 or type2 field is positive; one entry can appear in both lists. Singleton
 * creates one shared instance on first access to inst.
 */
using System;
using System.Collections.Generic;


public class Singleton<T> where T : new()
{
	private static T _inst;

	public static T inst
	{
		get
		{
			if (_inst == null)
				_inst = new T();
			return _inst;
		}
	}
}


public class WordsFilter : Singleton<WordsFilter>
{

	public enum FilterType{
		others = 1,
		names = 2
	}


	private bool isInit = false;
	private string[] wordsType1;
	private string[] wordsType2;


	public void Setup()
	{
		try 
		{
			if(isInit)return;
							
			List<string> list1 = new List<string>();	
			List<string> list2 = new List<string>();	
			foreach( WordsFilterTemplate word in TemplateManager.inst.GetTemplateList<WordsFilterTemplate>() )
            {
				if(word.type1 > 0) list1.Add(word.blocking_words);
				if(word.type2 > 0) list2.Add(word.blocking_words);		
			}

			wordsType1 = list1.ToArray() ;
			wordsType2 = list2.ToArray() ;

			isInit = true;		
		}
		catch(Exception e)
		{
			DebugUtil.LogError("敏感词文件读取错误！！！ exception:" + e);	
		}	
	}

	public string Filter(string value, FilterType t = FilterType.others)
	{

		if(!isInit) Setup();
	
		string word;
		// Any FilterType other than others selects the names list.
		string[] words = t == FilterType.others ? wordsType1 : wordsType2;
		for(int i = 0, iMax = words.Length ; i < iMax ; ++i){
			word = words[i];

			if( value.IndexOf(word) > -1){
				// Each occurrence becomes up to three asterisks, depending on word length: a
				// one-letter word gives *, two letters give ** and five give ***. Words are
				// applied in list order, so a later word is matched against text already changed
				// by earlier replacements.
				if(word.Length > 2) value = value.Replace( word, "***" );
				else if(word.Length > 1)  value = value.Replace( word, "**" );
				else value = value.Replace( word, "*" );
			}
		}			

		return value;
	}

	public bool IsValidate(string value, FilterType t = FilterType.others){
		
		if(!isInit) Setup();
		
		string word;
		string[] words = t == FilterType.others ? wordsType1 : wordsType2;

		for(int i = 0, iMax = words.Length ; i < iMax ; ++i){

			word = words[i];
			if( value.IndexOf(word) > -1){
				
				return false;
			}
		}
		return true;
	}
}
