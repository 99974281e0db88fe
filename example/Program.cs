// The example host: loads the menu, then reads typed commands from standard input, one a line, and
// does what the engine, a button or the inspector would (see README.md).
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program {
	public static void Main () {
		Scenes.Start("playerprefs.txt");
		string line;
		while ((line = Console.ReadLine()) != null) Run(line);
	}

	/// <summary>Runs one command; a click, a change or a kill is followed by one frame.</summary>
	public static void Run (string line) {
		string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		try {
			switch (words[0]) {
			case "call": Call(Find(words[1]), words[2], words.Skip(3).ToArray()); break;
			case "set": Set(Find(words[1]), words[2], words[3]); break;
			case "destroy": UnityEngine.Object.Destroy(Find(words[1])); break;
			case "key": Engine.Press(Enum.Parse<KeyCode>(words[1])); return;
			case "wait":
				for (int i = (int)Math.Round(float.Parse(words[1]) / 0.02f); i > 0; i--) Engine.Frame();
				return;
			case "show": Engine.Show(); return;
			default: Console.WriteLine("unknown command: " + words[0]); return;
			}
			Engine.Frame();
		} catch (Exception e) {
			Console.WriteLine(e.Message);
		}
	}

	static GameObject Find (string name) {
		return GameObject.Find(name) ?? throw new Exception("unknown object: " + name);
	}

	static void Call (GameObject o, string name, string[] args) {
		foreach (MonoBehaviour script in o.GetComponents<MonoBehaviour>()) {
			MethodInfo method = Engine.Method(script.GetType(), name);
			if (method == null) continue;
			ParameterInfo[] parameters = method.GetParameters();
			Engine.Run(script, method, parameters.Select((p, i) => i < args.Length ? Value(p.ParameterType, args[i]) : p.DefaultValue).ToArray());
			return;
		}
		throw new Exception("unknown method: " + name + " on " + o.name);
	}

	static void Set (GameObject o, string name, string value) {
		foreach (Component c in o.GetComponents<Component>()) {
			FieldInfo field = c.GetType().GetField(name);
			PropertyInfo property = c.GetType().GetProperty(name);
			if (field != null) field.SetValue(c, Value(field.FieldType, value));
			else if (property != null) property.SetValue(c, Value(property.PropertyType, value));
			else continue;
			return;
		}
		throw new Exception("unknown member: " + name + " on " + o.name);
	}

	/// <summary>A typed word: true/false, a number, an enum name, x,y,z, a sound's name, or a scene object's name.</summary>
	static object Value (Type type, string word) {
		if (type == typeof(Vector3)) {
			float[] v = word.Split(',').Select(float.Parse).ToArray();
			return new Vector3(v[0], v[1], v[2]);
		}
		if (type.IsEnum) return Enum.Parse(type, word);
		if (type == typeof(AudioClip)) return Scenes.Clip(word);
		if (type == typeof(GameObject)) return Find(word);
		if (typeof(Component).IsAssignableFrom(type)) return Find(word).GetComponent(type);
		return Convert.ChangeType(word, type);
	}
}
