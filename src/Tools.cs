/*
 * Static helpers for the game's scripts: UTF-8 file reading and writing, loading Resources prefabs
 * under a parent, converting between mm:ss text and milliseconds, parsing comma-separated vectors
 * and 0–255 colours, and repainting a car body. The paint methods turn one colour entry into
 * name/colour pairs with ParseStringToCarColors and each colour into 0–1 floats with
 * ParseStringToColorRGB. They then tint the materials on the child named cheshen, and two of them
 * save the chosen index through LocalDataService.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System;


public class Tools : MonoBehaviour 
{
	
	public static string dbFolder = "dbFolder";
	
	public static string GetDeviceID()
	{
		return SystemInfo.deviceUniqueIdentifier;
	}
	#region hashTable
	/// <summary>
	/// Pairs alternating arguments as key then value, keyed by ToString(): ("speed", 5, "hp", 3)
	/// gives speed→5 and hp→3. An odd count throws on the missing value, and a repeated key throws
	/// from Hashtable.Add.
	/// </summary>
	public static Hashtable CreateHash(params object[] parmList)
	{
		Hashtable hash = new Hashtable();

		for(int i = 0; i < parmList.Length; i += 2)
		{
			hash.Add(parmList[i].ToString(),parmList[i + 1]);
		}

		return hash;
	}
	#endregion

	#region file operation


	/// <summary>
	/// A missing path raises IOException before the file is opened; every IOException, from here or
	/// from the stream, reaches the caller.
	/// </summary>
	public static string ReadStringFromFile(string path)
	{
		try
		{
			if (!File.Exists(path))
			{
				throw new IOException("File not exists!");
			}
			
			using (FileStream fileStream = new FileStream(path, FileMode.Open))
			{				
				StreamReader sr = new StreamReader(fileStream, Encoding.UTF8);
				string content = sr.ReadToEnd();
				sr.Close();
				sr.Dispose();
				fileStream.Close();
				fileStream.Dispose();
				return content;
			}
		}
		catch (IOException ex)
		{
			throw ex;
		}
	}
	/// <summary>
	/// Same steps as ReadStringFromFile; the text is returned as read.
	/// </summary>
	public static string ReadDecryptStringFromFile(string path)
	{
		try
		{
			if (!File.Exists(path))
			{
				throw new IOException("File not exists!");
			}
			
			using (FileStream fileStream = new FileStream(path, FileMode.Open))
			{				
				StreamReader sr = new StreamReader(fileStream, Encoding.UTF8);
				string content =sr.ReadToEnd();
				sr.Close();
				sr.Dispose();
				fileStream.Close();
				fileStream.Dispose();
				return content;
			}
		}
		catch (IOException ex)
		{
			throw ex;
		}
	}
	/// <summary>
	/// Writes the string to file.
	/// </summary>
	/// <param name="path">Path.</param>
	/// <param name="text">Text, written as UTF-8.</param>
	public static void WriteStringToFile(string path, string text)
	{
		try
		{
			// FileMode.Create replaces any existing content, and Encoding.UTF8 writes a byte-order
			// mark, which the UTF-8 StreamReader in the read methods skips.
			using (FileStream fileStream = new FileStream(path, FileMode.Create))
			{				
				StreamWriter sw = new StreamWriter(fileStream, System.Text.Encoding.UTF8);
				sw.Write(text);
				sw.Flush();
				sw.Close();
				sw.Dispose();
				fileStream.Close();
				fileStream.Dispose();
			}
		}
		catch (IOException ex)
		{
			throw ex;
		}
	}
	
	public static void WriteEncryptStringToFile(string path, string text)
	{
		try
		{
			using (FileStream fileStream = new FileStream(path, FileMode.Create))
			{				
				StreamWriter sw = new StreamWriter(fileStream, System.Text.Encoding.UTF8);
				// The file receives EncryptTool.Encrypt's output in place of the given text.
				sw.Write(EncryptTool.Encrypt(text));
				sw.Flush();
				sw.Close();
				sw.Dispose();
				fileStream.Close();
				fileStream.Dispose();
			}
		}
		catch (IOException ex)
		{
			throw ex;
		}
	}
	#endregion
	
	#region object Operate
	/// <summary>
	/// The type picks the Resources folder, so DataType.Car with "X" loads "Car/X". Unlisted types
	/// load nothing and return null.
	/// </summary>
	public static GameObject LoadDataObject(GameObject parent, DataType type, string prefabName)
	{
		GameObject result = null;
		switch (type) {
			case DataType.Audio:
				result = NGUITools.AddChild(parent,(GameObject)Resources.Load(string.Format("Audios/{0}",prefabName)));
				break;
			case DataType.Car:
				result = NGUITools.AddChild(parent,(GameObject)Resources.Load(string.Format("Car/{0}",prefabName)));
				break;
			case DataType.Scene:
				result = NGUITools.AddChild(parent,(GameObject)Resources.Load(string.Format("Scene/{0}",prefabName)));
				break;
			case DataType.Effect:
				result = NGUITools.AddChild(parent,(GameObject)Resources.Load(string.Format("Effects/{0}",prefabName)));
				break;
			case DataType.CarLight:
				result = NGUITools.AddChild(parent,(GameObject)Resources.Load(string.Format("Light/{0}",prefabName)));
				break;
			case DataType.MainGameUI:
				result = NGUITools.AddChild(parent,(GameObject)Resources.Load(string.Format("MainGameUI/{0}",prefabName)));
				break;
			case DataType.MainMenuUI:
				result = NGUITools.AddChild(parent,(GameObject)Resources.Load(string.Format("MainMenuUI/{0}",prefabName)));
				break;
			case DataType.MainMapUI:
				result = NGUITools.AddChild(parent,(GameObject)Resources.Load(string.Format("MainMapUI/{0}",prefabName)));
				break;
			default:
				result = null;
				break;
		}
		return result;
	}
	#endregion

	#region Time Transform
	/// <summary>
	/// Reads fixed positions of "mm:ss": "01:30" gives 60000 + 30000 = 90000. Shorter input throws
	/// ArgumentOutOfRangeException, and non-digits throw FormatException.
	/// </summary>
	public static int ParseStringToTime(string time)//00:20  -> 20000
	{
		int minute = int.Parse(time.Substring(0,2));
		int second = int.Parse(time.Substring(3,2));
		
		int result = minute * 60 * 1000 + second * 1000;
		return result;
	}
	/// <summary>
	/// Pads minutes, seconds and milliseconds to 2, 2 and 3 digits: 65007 splits into 1, 5 and 7,
	/// giving "01:05.007". Minutes above 99 keep all their digits.
	/// </summary>
	public static string ParseTimeToString(int time)// 121265 -> 02:01.265
	{

		string minute = time / 60000 >= 10 ? (time / 60000).ToString() : string.Format("0{0}",(time / 60000).ToString());
		string second = (time % 60000) / 1000 >= 10 ? ((time % 60000) / 1000).ToString() : string.Format("0{0}",((time % 60000) / 1000).ToString());
		string millsecond = ((time % 60000) % 1000) >= 100 ? ((time % 60000) % 1000).ToString() : ((time % 60000) %1000) >= 10 ? string.Format("0{0}",((time % 60000) % 1000).ToString()) : string.Format("00{0}",((time % 60000) % 1000).ToString());

		return string.Format("{0}:{1}.{2}",minute,second,millsecond);
	}
	#endregion
	#region UI 
	/// <summary>
	/// Parses up to three floats with the current culture. Missing ones stay 0, and a fourth throws
	/// IndexOutOfRangeException.
	/// </summary>
	public static float[] ParseStringToVector3(string vector)
	{
		string[] arrVector3 = vector.Split(',');
		float[] arrFloat = new float[3];
		for (int i = 0; i < arrVector3.Length; i++) {
			arrFloat[i] = float.Parse(arrVector3[i]);
		}
		return arrFloat;
	}
	
	/// <summary>
	/// Divides each component by 255, so "255,51,0,255" gives [1, 0.2, 0, 1]. A three-part string
	/// leaves alpha at 0.
	/// </summary>
	public static float[] ParseStringToColorRGBA(string rgba)
	{
		string[] arrRgba = rgba.Split(',');
		float[] arrFloat = new float[4];
		for(int i = 0 ; i < arrRgba.Length; i ++)
		{
			arrFloat[i] = float.Parse(arrRgba[i]) / 255 ;
		}
		return arrFloat;
	}
	
	/// <summary>
	/// The literal "null" returns null; otherwise three components are scaled as in
	/// ParseStringToColorRGBA.
	/// </summary>
	public static float[] ParseStringToColorRGB(string rgba)
	{
		if(rgba.Equals("null"))
			return null;
		string[] arrRgba = rgba.Split(',');
		float[] arrFloat = new float[3];
		for(int i = 0 ; i < arrRgba.Length; i ++)
		{
			arrFloat[i] = float.Parse(arrRgba[i]) / 255 ;
		}
		return arrFloat;
	}
	
	/// <summary>
	/// Each line is split on '-' into a material-name fragment at [0] and "r,g,b" text at [1]:
	/// "body-255,0,0\nglass-0,0,0" gives ["body","255,0,0"] and ["glass","0,0,0"].
	/// </summary>
	public static List<string[]> ParseStringToCarColors(string rgba)
	{
		string[] arrRgba = rgba.Split('\n');
		List<string[]> result = new List<string[]>();
		for(int i = 0 ; i < arrRgba.Length; i ++)
		{
			result.Add(arrRgba[i].Split('-'));
		}
		return result;
	}
	
	/// <summary>
	/// Paints entry index of colors at once. The car needs a child named cheshen with a Renderer,
	/// and the search keeps the last match. A fragment tints every material whose name contains it.
	/// </summary>
	public static void ChangeCarHighModelColor1(GameObject car, DyCarInfo dyCarInfo, string[] colors, int index)
	{
		List<string[]>  result = ParseStringToCarColors(colors[index]);
		
		Transform[] children = car.GetComponentsInChildren<Transform>();
		
		Transform cheshen = null;
		foreach(Transform child in children)
		{
			if(child.name.Equals("cheshen"))
			{
				cheshen = child;
			}
		}
		
		Material[] mats = cheshen.GetComponent<Renderer>().materials;
		
		for(int i = 0 ; i < result.Count; i ++)
		{
			foreach(Material mat in mats)
			{
				if(mat.name.Contains(result[i][0]))
				{
					float[] arrColor = ParseStringToColorRGB(result[i][1]);
					if(arrColor == null) continue;
					mat.SetColor("_MainColor",new Color(arrColor[0],arrColor[1],arrColor[2]));				
				}
			}
		}
		
		// Saves only when dyCarInfo is given and the index differs, so repainting with the stored
		// colour writes nothing.
		if(dyCarInfo != null && dyCarInfo.color != index)
		{
			dyCarInfo.color = index;
			LocalDataService.UpdateDyCar(dyCarInfo);
		}
	}
	
	/// <summary>
	/// Coroutine form of ChangeCarHighModelColor1 that blends over 31 frames, then sets the exact
	/// colours and saves. It must be started with StartCoroutine.
	/// </summary>
	public static IEnumerator ChangeCarHighModelColor2(GameObject car, DyCarInfo dyCarInfo, string[] colors, int index)
	{
		List<string[]>  result = ParseStringToCarColors(colors[index]);
		
		Transform[] children = car.GetComponentsInChildren<Transform>();
		
		Transform cheshen = null;
		foreach(Transform child in children)
		{
			if(child.name.Equals("cheshen"))
			{
				cheshen = child;
			}
		}
		
		Material[] mats = cheshen.GetComponent<Renderer>().materials;
		
		float speed = 1/30.0f;
		int count = 0;
		// Each pass closes count/30 of the remaining gap, reading the colour back every frame, so
		// the change eases in. A channel going from 0 to 1 reads about 0.033 after pass 1 and
		// 0.098 after pass 2, and reaches 1 at pass 30.
		while(count <= 30)
		{
			count ++;
			for(int i = 0 ; i < result.Count; i ++)
			{
				foreach(Material mat in mats)
				{
					if(mat.name.Contains(result[i][0]))
					{
						float[] arrColor = ParseStringToColorRGB(result[i][1]);
						if(arrColor == null) continue;
						Color curColor = mat.GetColor("_MainColor");
						Color tarColor = new Color(arrColor[0],arrColor[1],arrColor[2]);
						mat.SetColor("_MainColor",new Color(curColor.r + (tarColor.r - curColor.r)*speed*count,
						                                    curColor.g + (tarColor.g - curColor.g)*speed*count,
						                                    curColor.b + (tarColor.b - curColor.b)*speed*count));				
					}
				}
			}	
			yield return new WaitForEndOfFrame();
		}
		
		for(int i = 0 ; i < result.Count; i ++)
		{
			foreach(Material mat in mats)
			{
				if(mat.name.Contains(result[i][0]))
				{
					float[] arrColor = ParseStringToColorRGB(result[i][1]);
					if(arrColor == null) continue;
					mat.SetColor("_MainColor",new Color(arrColor[0],arrColor[1],arrColor[2]));				
				}
			}
		}
		
		if(dyCarInfo != null && dyCarInfo.color != index)
		{
			dyCarInfo.color = index;
			LocalDataService.UpdateDyCar(dyCarInfo);
		}
	}
	
	/// <summary>
	/// Same instant repaint as ChangeCarHighModelColor1, without saving.
	/// </summary>
	public static void ChangeCarLowModelColor(GameObject car, DyCarInfo dyCarInfo, string[] colors, int index)
	{
		List<string[]>  result = ParseStringToCarColors(colors[index]);
		
		Transform[] children = car.GetComponentsInChildren<Transform>();
		
		Transform cheshen = null;
		foreach(Transform child in children)
		{
			if(child.name.Equals("cheshen"))
			{
				cheshen = child;
			}
		}
		
		Material[] mats = cheshen.GetComponent<Renderer>().materials;
		
		for(int i = 0 ; i < result.Count; i ++)
		{
			foreach(Material mat in mats)
			{
				if(mat.name.Contains(result[i][0]))
				{
					float[] arrColor = ParseStringToColorRGB(result[i][1]);
					if(arrColor == null) continue;
					mat.SetColor("_MainColor",new Color(arrColor[0],arrColor[1],arrColor[2]));				
				}
			}
		}
	}

	/// <summary>
	/// Only cheshen materials using Reflective/Specular change, and they switch to
	/// Reflective/Diffuse.
	/// </summary>
	public static void ChangeCarShader(CarBase car)
	{
		Transform[] children = car.GetComponentsInChildren<Transform>();
		
		Transform cheshen = null;
		foreach(Transform child in children)
		{
			if(child.name.Equals("cheshen"))
			{
				cheshen = child;
			}
		}
		
		Material[] mats = cheshen.GetComponent<Renderer>().materials;
		
		Shader targetShader = Shader.Find("Reflective/Diffuse");
		
		for(int i = 0; i < mats.Length; i ++)
		{
			if(mats[i].shader.name.Equals("Reflective/Specular"))
			{
				mats[i].shader = targetShader;
			}
		}
	}
	#endregion
	#region enemy info Operate
	/// <summary>
	/// Fills three fixed slots: "a-b" gives ["a", "b", null], and four or more parts throw
	/// IndexOutOfRangeException.
	/// </summary>
	public static string[] ParseEnemyInfo(string info)
	{
		string[] arrInfo = info.Split('-');
		string[] result  = new string[3];
		for(int i = 0 ; i < arrInfo.Length ; i ++)
		{
			result[i] = arrInfo[i];
		}
		return result;
	}
	#endregion

	#region reward
	/// <summary>
	/// Only the first five entries count, with first occurrences kept in order: [3, 3, 7, 1, 7]
	/// gives [3, 7, 1]. An array shorter than five throws.
	/// </summary>
	public static List<int> RemoveRepeatReward(int[] rewards)
	{
		List<int> result = new List<int>();
		for(int i = 0 ; i < 5; i ++)
		{
			if(!result.Contains(rewards[i]))
			{
				result.Add(rewards[i]);
			}
		}
		return result;		
	}
	#endregion

	#region fight
	/// <summary>
	/// For speed 10.3, hp 10 and mana 5: (61.8 + 40 + 20) × 2 = 243.6, rounded up to 244.
	/// </summary>
	public static int CalcFightPoint(float speed,int hp,int mana)
	{
		return Mathf.CeilToInt((speed*6 + hp*4 + mana*4)*2);
	}
	#endregion
}
