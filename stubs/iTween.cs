// Stand-in for the iTween tweening plug-in: a component on the tweened object that moves, scales,
// fades, punches and counts values over game time and sends oncomplete to the object at the end.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeOutBounce, easeInQuad }

	class Tween
	{
		public string kind;
		public Hashtable args;
		public float elapsed;
		public bool begun;
		public Vector3 from, to;
		public List<(SpriteRenderer renderer, float alpha)> renderers;
	}

	readonly List<Tween> _tweens = new List<Tween>();

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i].ToString().ToLower()] = args[i + 1];
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Add(target, "move", args); }
	public static void MoveBy(GameObject target, Hashtable args) { Add(target, "moveby", args); }
	public static void ScaleTo(GameObject target, Hashtable args) { Add(target, "scale", args); }
	public static void FadeTo(GameObject target, Hashtable args) { Add(target, "fade", args); }
	public static void PunchPosition(GameObject target, Hashtable args) { Add(target, "punch", args); }
	public static void ValueTo(GameObject target, Hashtable args) { Add(target, "value", args); }

	/// <summary>A new tween of a kind takes the place of the one still running on that object.</summary>
	static void Add(GameObject target, string kind, Hashtable args)
	{
		iTween it = target.GetComponent<iTween>() ?? target.AddComponent<iTween>();
		it._tweens.RemoveAll(t => t.kind == kind);
		it._tweens.Add(new Tween { kind = kind, args = args });
	}

	float Get(Tween t, string key, float value) { return t.args.ContainsKey(key) ? Convert.ToSingle(t.args[key]) : value; }

	void Update()
	{
		foreach (Tween t in _tweens.ToArray())
		{
			t.elapsed += Time.deltaTime;
			float delay = Get(t, "delay", 0);
			if (t.elapsed < delay) continue;
			if (!t.begun) Begin(t);
			float time = Get(t, "time", 1);
			float p = time <= 0 ? 1 : Math.Min(1, (t.elapsed - delay) / time);
			Apply(t, Ease(t.args["easetype"], p), p);
			if (p < 1) continue;
			_tweens.Remove(t);
			if (t.args["oncomplete"] is string message) gameObject.SendMessage(message);
		}
	}

	void Begin(Tween t)
	{
		t.begun = true;
		bool local = t.kind != "move" || (t.args["islocal"] is bool b && b);
		t.from = t.kind == "scale" ? transform.localScale : local ? transform.localPosition : transform.position;
		t.to = new Vector3(Get(t, "x", t.from.x), Get(t, "y", t.from.y), t.from.z);
		if (t.kind == "moveby") t.to = t.from + new Vector3(Get(t, "x", 0), Get(t, "y", 0));
		if (t.kind == "value") { t.from = new Vector3(Get(t, "from", 0), 0); t.to = new Vector3(Get(t, "to", 0), 0); }
		if (t.kind == "fade") t.renderers = Renderers(gameObject).Select(r => (r, r.color.a)).ToList();
		if (t.args.ContainsKey("speed"))
		{
			float dx = t.to.x - t.from.x, dy = t.to.y - t.from.y;
			t.args["time"] = (float)Math.Sqrt(dx * dx + dy * dy) / Get(t, "speed", 1);
		}
	}

	static IEnumerable<SpriteRenderer> Renderers(GameObject go)
	{
		return go._components.OfType<SpriteRenderer>().Concat(go.transform._children.SelectMany(c => Renderers(c.gameObject)));
	}

	void Apply(Tween t, float e, float p)
	{
		Vector3 v = t.from + (t.to - t.from) * e;
		switch (t.kind)
		{
		case "move":
			if (t.args["islocal"] is bool b && b) transform.localPosition = v; else transform.position = v;
			break;
		case "moveby":
			transform.localPosition = v;
			break;
		case "scale":
			transform.localScale = v;
			break;
		case "fade":
			float alpha = Get(t, "alpha", 0);
			foreach (var (r, a) in t.renderers) r.color = new Color(r.color.r, r.color.g, r.color.b, a + (alpha - a) * e);
			break;
		case "punch":
			float shake = (float)(Math.Sin(p * Math.PI * 6) * (1 - p));
			transform.localPosition = t.from + new Vector3(Get(t, "x", 0) * shake, Get(t, "y", 0) * shake);
			break;
		case "value":
			gameObject.SendMessage((string)t.args["onupdate"], v.x);
			break;
		}
	}

	static float Ease(object type, float p)
	{
		// A missing or unlisted easetype gives linear easing here, while iTween's default ease is
		// easeOutExpo.
		switch (type?.ToString())
		{
		case "easeInQuad": return p * p;
		case "easeOutBounce":
			if (p < 1 / 2.75f) return 7.5625f * p * p;
			if (p < 2 / 2.75f) { p -= 1.5f / 2.75f; return 7.5625f * p * p + 0.75f; }
			if (p < 2.5f / 2.75f) { p -= 2.25f / 2.75f; return 7.5625f * p * p + 0.9375f; }
			p -= 2.625f / 2.75f;
			return 7.5625f * p * p + 0.984375f;
		default: return p;
		}
	}
}
