/*
 * Loads tab-separated settings text into a static dictionary that maps each lowercased first
 * column to the remaining columns. It then answers string, int and float lookups by key and column
 * index. One of the Init overloads must run before any lookup, because the dictionary is null
 * until then; isReady and WaitUntilReady let coroutines wait for that.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Supersonic
{
	public static class ConfigHandler
	{
		private static Dictionary<string, string[]> m_Dictionary = null;

		public static bool isReady
		{
			get { return m_Dictionary != null; }
		}

		public static void Init(TextAsset file)
		{
			m_Dictionary = new Dictionary<string, string[]>();

			if (file == null) {
				string filename = "config";
				// A null file falls back to the "config" text asset in Resources.
				file = Resources.Load(filename, typeof(TextAsset)) as TextAsset;
			}
			string[] lines = TextUtils.Lines(file.text);

			foreach (string l in lines)
			{
				// Lines starting with // are comments, and lines with fewer than two fields are
				// dropped below.
				if (l.StartsWith("//")) {
					continue;
				}
				// RemoveEmptyEntries collapses repeated tabs, so an empty column shifts later ones
				// left: "Key\t\t5" stores key with ["5"].
				string[] values = l.Split(new char[] { '\t' }, StringSplitOptions.RemoveEmptyEntries);

				int numValues = values.Length;
				if (numValues > 1)
				{
					string key = values[0].ToLower();
					string[] terms = new string[numValues - 1];
					for (int i = 1; i < numValues; i++) {
						terms[i-1] = values[i];
					}
					// Add throws on a repeated key, including keys that differ only in case.
					m_Dictionary.Add(key, terms);
				}
			}
		}

		// used to load the config during the download phase
		public static void Init(string filetext)
		{
			m_Dictionary = new Dictionary<string, string[]>();

			string[] lines = TextUtils.Lines(filetext);

			foreach (string l in lines)
			{
				if (l.StartsWith("//")) {
					continue;
				}
				string[] values = l.Split(new char[] { '\t' }, StringSplitOptions.RemoveEmptyEntries);
				
				int numValues = values.Length;
				if (numValues > 1)
				{
					string key = values[0].ToLower();
					string[] terms = new string[numValues - 1];
					for (int i = 1; i < numValues; i++) {
						terms[i-1] = values[i];
					}
					m_Dictionary.Add(key, terms);
				}
			}
		}
		
		public static bool KeyExists(string key) {
			key = key.ToLower();
			return m_Dictionary.ContainsKey(key);
		}
		
		public static string GetString(string key)
		{
			return GetString(key, 0);
		}
		public static string GetString(string key, int index)
		{
			if (KeyExists(key))
			{
				key = key.ToLower();
				string[] terms = m_Dictionary[key];
				// An index past the stored columns throws IndexOutOfRangeException.
				string val = terms[index];
				return val;
			}
			else {
				return string.Empty;
			}
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}
		public static int GetInt(string key, int index)
		{
			string val = GetString(key, index);
			int iVal = 0;
			// A missing key or unparsable text leaves 0, so GetInt("AmazonBannersOn") is 0 unless
			// the config holds a number for that key.
			int.TryParse(val, out iVal);
			return iVal;
		}

		public static float GetFloat(string key)
		{
			return GetFloat(key, 0);
		}
		public static float GetFloat(string key, int index)
		{
			string val = GetString(key, index);
			float fVal = 0f;
			float.TryParse(val, out fVal);
			return fVal;
		}

		public static IEnumerator WaitUntilReady()
		{
			while (!isReady) {
				yield return null;
			}
		}

	}
}
