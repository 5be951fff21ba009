/*
 * Wraps voice recording and playback. Starting and stopping recording, and playing audio, are
 * calls to methods on the current Android activity through CallNativeMethod. Recorded data is read
 * from a fixed file and saved as one mp3 file per id in a temp folder. SaveToTemp trims the folder
 * before writing; if the write fails, it clears the folder entirely and retries once. PlayVoice
 * asks the native side to play only when that id's temp file exists.
 */
using System;
using System.IO;
using UnityEngine;


public class VoiceHelper
{
	private const int RECORD_TEMP_FILE_MAX_NUM = 50;
	private const int RECORD_TEMP_FILE_MIDDLE_NUM = 20;

	public static byte[] GetRecordVoiceDataSource()
	{
		string path = ChatConst.recordAudioPath;
		byte[] vechicleBuffer = null;

		if(System.IO.File.Exists(path))
		{
			try
			{
				using(FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
				{
					vechicleBuffer = new byte[fs.Length];
					fs.Read(vechicleBuffer,0,vechicleBuffer.Length);
				}
			}
			catch {}	 
		}

		// Returns null when the file is missing or when opening or reading it throws.
		return vechicleBuffer;
	}
	public static void SaveToTemp(byte[] data, int id)
	{
		DebugUtil.Log("qyt SaveToTemp : 0");
		CleanSomeTempFile();
		if(!Directory.Exists(ChatConst.tempVoiceDir)) 
		{
			try {
				Directory.CreateDirectory(ChatConst.tempVoiceDir);
			}catch(IOException e) {}
		}
		DebugUtil.Log("qyt SaveToTemp : 1");
		if(!Directory.Exists(ChatConst.tempVoiceDir)) return;
		DebugUtil.Log("qyt SaveToTemp : 2");
		string path = ChatConst.tempVoiceDir + "/temp_" + id + ".mp3";
		try 
		{
			using(FileStream fs = new FileStream(path, FileMode.OpenOrCreate, FileAccess.Write))
			{
				try {
					DebugUtil.Log("qyt SaveToTemp : 3");
					fs.Write(data, 0 ,data.Length);
				}
				catch(IOException e) {
					TryToSaveTempAgain(path, data, id);
				}
			}
		}catch{}
		DebugUtil.Log("qyt SaveToTemp the file path = " + path + "is exists = " + File.Exists(path));
		DebugUtil.Log("qyt SaveToTemp : 4");
	}

	private static void TryToSaveTempAgain(string path, byte[] data, int id)
	{
		CleanTemp();
		using(FileStream fs = new FileStream(path, FileMode.OpenOrCreate, FileAccess.Write))
		{
			try {
				fs.Write(data, 0 ,data.Length);	
			}
			catch(IOException e) {
				// Reached only when the retry, made after clearing the whole folder, still fails
				// to write; the user is shown a message.
				GameUITools.ShowMsg("抱歉，空间限制，录音文件无法保存，可以尝试清理手机空间再试", false);
			}
		}
	}

	public static void SetVoiceVolume(float Volume)
	{
		CallNativeMethod("SetVoiceVolume", Volume);	
	}
	public static bool PlayVoice(int id, byte[] bytes = null)
	{
		if(Directory.Exists(ChatConst.tempVoiceDir))
		{
			string path = ChatConst.tempVoiceDir + "/temp_" + id + ".mp3";
			if(File.Exists(path))
			{
				// The native player is given a path under /temp rather than the full local path
				// checked above.
				path = "/temp/temp_" + id + ".mp3";
				CallNativeMethod("playAudio",path);
				return true;
			}
		}
		
		return false;
	}

	public static void StopVoice()
	{
		CallNativeMethod("stopAudio");
	}

	public static void CleanTemp()
	{
		if(Directory.Exists(ChatConst.tempVoiceDir))
		{
			string [] data = Directory.GetFiles(ChatConst.tempVoiceDir);
			string path;
			foreach(string temp in data)
			{
				path = temp;
				File.Delete(path);
			}
		}
	}
	private static void CleanSomeTempFile()
	{
		if(Directory.Exists(ChatConst.tempVoiceDir))
		{
			string [] data = Directory.GetFiles(ChatConst.tempVoiceDir);
			// Trimming starts at 50 files and deletes all but the last 20 entries as listed: with
			// 55 files, indices 0 to 34 are deleted.
			if(data.Length >= RECORD_TEMP_FILE_MAX_NUM)
			{
				for (int i = 0; i < (data.Length - RECORD_TEMP_FILE_MIDDLE_NUM); i++)
                {
					try
					{
						File.Delete(data[i]);
					}
					catch(Exception e)
					{}
				}
			}
		}
	}
	public static void StartRecord()
    {
		CallNativeMethod("startRecord");
    }

    public static void StopRecord()
    {  
		CallNativeMethod("stopRecord");
    }
    public static void CallNativeMethod(string methodName, params object[] args)
    {
        // Each call looks up the current activity on the Android UnityPlayer class, invokes the
        // named method with the given arguments, and then disposes the Java references.
        using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
			using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call(methodName,args);
            }
        }
    }
}
