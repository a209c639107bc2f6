using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plain INI reader over a Resources text asset: "[section]" lines, "key=value" lines and ';'
/// comments. Section and key names match without regard to case; values are trimmed.
/// </summary>
public class IniParser2 {

	// Sections in file order, and their keys.
	List<string> Sections = new List<string>();
	Dictionary<string, Dictionary<string, string>> Settings =
		new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

	// Loads the Resources text asset of that name, e.g. new IniParser2("lang") reads lang.txt.
	public IniParser2(string resourceName) {
		Load(resourceName);
	}

	public void Load(string resourceName) {
		TextAsset _asset = Resources.Load<TextAsset>(resourceName);
		if(_asset == null) {
			throw new ArgumentException("IniParser2: no text resource named " + resourceName);
		}
		Parse(_asset.text);
	}

	public void Parse(string text) {
		Sections.Clear();
		Settings.Clear();
		Dictionary<string, string> _current = null;
		string[] _lines = text.Replace("\r", string.Empty).Split('\n');
		for(int i = 0; i < _lines.Length; i++) {
			string _line = _lines[i].Trim().TrimStart('\uFEFF');
			if(_line.Length == 0 || _line.StartsWith(";")) {
				continue;
			}
			if(_line.StartsWith("[") && _line.EndsWith("]")) {
				string _name = _line.Substring(1, _line.Length - 2).Trim();
				if(!Settings.TryGetValue(_name, out _current)) {
					_current = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
					Settings.Add(_name, _current);
					Sections.Add(_name);
				}
				continue;
			}
			int _eq = _line.IndexOf('=');
			// Lines before the first section or without '=' are skipped.
			if(_current == null || _eq <= 0) {
				continue;
			}
			_current[_line.Substring(0, _eq).Trim()] = _line.Substring(_eq + 1).Trim();
		}
	}

	// The value, or null when the section or key is missing.
	public string GetSetting(string section, string key) {
		Dictionary<string, string> _keys;
		string _value;
		if(section != null && key != null && Settings.TryGetValue(section, out _keys) && _keys.TryGetValue(key, out _value)) {
			return _value;
		}
		return null;
	}

	// Section names in file order.
	public string[] EnumSections() {
		return Sections.ToArray();
	}
}
