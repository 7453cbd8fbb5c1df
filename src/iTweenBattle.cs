using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The battle's own tweens: ValueTo puts one on the object, which moves a float, Vector2 or
/// Vector3 from "from" to "to" over "time" seconds (or at "speed" units a second), passing each
/// value to the object's "onUpdate" method and calling "onComplete" at the end. Pause and Resume
/// hold and release every battle tween at once. EaseType values are read from AI files by number.
/// </summary>
public class iTweenBattle : MonoBehaviour
{
	public enum EaseType
	{
		easeInQuad, easeOutQuad, easeInOutQuad,
		easeInCubic, easeOutCubic, easeInOutCubic,
		easeInQuart, easeOutQuart, easeInOutQuart,
		easeInQuint, easeOutQuint, easeInOutQuint,
		easeInSine, easeOutSine, easeInOutSine,
		easeInExpo, easeOutExpo, easeInOutExpo,
		easeInCirc, easeOutCirc, easeInOutCirc,
		linear,
		spring,
		easeInBounce, easeOutBounce, easeInOutBounce,
		easeInBack, easeOutBack, easeInOutBack,
		easeInElastic, easeOutElastic, easeInOutElastic,
		punch,
	}

	private static bool s_Pause = false;

	public string id;
	public float time;

	private string m_Name;
	private object m_From;
	private object m_To;
	private EaseType m_EaseType = EaseType.easeOutExpo;
	private string m_OnUpdate;
	private string m_OnComplete;
	private float m_Elapsed = 0f;
	private bool m_Stopped = false;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			table[((string)args[i]).ToLowerInvariant()] = args[i + 1];
		}
		return table;
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		iTweenBattle tween = target.AddComponent<iTweenBattle>();
		tween.id = args["id"] as string;
		tween.m_Name = args["name"] as string;
		tween.m_From = args["from"];
		tween.m_To = args["to"];
		tween.m_OnUpdate = args["onupdate"] as string;
		tween.m_OnComplete = args["oncomplete"] as string;
		if (args.ContainsKey("easetype"))
		{
			tween.m_EaseType = (EaseType)args["easetype"];
		}
		if (args.ContainsKey("time"))
		{
			tween.time = Convert.ToSingle(args["time"]);
		}
		else if (args.ContainsKey("speed"))
		{
			tween.time = Distance(tween.m_From, tween.m_To) / Convert.ToSingle(args["speed"]);
		}
	}

	public static void Stop(GameObject target)
	{
		foreach (iTweenBattle tween in target.GetComponents<iTweenBattle>())
		{
			tween.Finish();
		}
	}

	/// <summary>
	/// Stops the running tweens of that name without their "onComplete"; true when one was running.
	/// </summary>
	public static bool StopByName(GameObject target, string name)
	{
		bool stopped = false;
		foreach (iTweenBattle tween in target.GetComponents<iTweenBattle>())
		{
			if (tween.m_Name == name && !tween.m_Stopped)
			{
				tween.Finish();
				stopped = true;
			}
		}
		return stopped;
	}

	public static void Pause()
	{
		s_Pause = true;
	}

	public static void Resume()
	{
		s_Pause = false;
	}

	private void Finish()
	{
		m_Stopped = true;
		Destroy(this);
	}

	private void Update()
	{
		if (m_Stopped || s_Pause)
		{
			return;
		}
		m_Elapsed += Time.deltaTime;
		// time may be changed while running (TransformController does on a speed change).
		float t = (0f < time) ? Mathf.Clamp01(m_Elapsed / time) : 1f;
		Call(m_OnUpdate, Lerp(m_From, m_To, Ease(m_EaseType, t)));
		if (1f <= t)
		{
			Finish();
			Call(m_OnComplete, null);
		}
	}

	private static float Distance(object from, object to)
	{
		if (from is float)
		{
			return Mathf.Abs(Convert.ToSingle(to) - (float)from);
		}
		return (ToVector3(to) - ToVector3(from)).magnitude;
	}

	private static Vector3 ToVector3(object value)
	{
		if (value is Vector2)
		{
			return (Vector2)value;
		}
		return (Vector3)value;
	}

	private static object Lerp(object from, object to, float e)
	{
		if (from is float)
		{
			float f = (float)from;
			return f + (Convert.ToSingle(to) - f) * e;
		}
		Vector3 a = ToVector3(from);
		Vector3 v = a + (ToVector3(to) - a) * e;
		if (from is Vector2)
		{
			return (Vector2)v;
		}
		return v;
	}

	/// <summary>
	/// Calls the named method, public or not, on each component of the object, with the value
	/// when the method takes one.
	/// </summary>
	private void Call(string method, object value)
	{
		if (string.IsNullOrEmpty(method))
		{
			return;
		}
		foreach (MonoBehaviour behaviour in gameObject.GetComponents<MonoBehaviour>())
		{
			MethodInfo info = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (info == null)
			{
				continue;
			}
			ParameterInfo[] parameters = info.GetParameters();
			if (parameters.Length == 0)
			{
				info.Invoke(behaviour, null);
			}
			else if (parameters[0].ParameterType == typeof(Vector3) && value is Vector2)
			{
				info.Invoke(behaviour, new object[] { (Vector3)(Vector2)value });
			}
			else if (parameters[0].ParameterType == typeof(Vector2) && value is Vector3)
			{
				info.Invoke(behaviour, new object[] { (Vector2)(Vector3)value });
			}
			else
			{
				info.Invoke(behaviour, new object[] { value });
			}
		}
	}

	private static float Ease(EaseType type, float t)
	{
		int no = (int)type;
		if (type == EaseType.linear)
		{
			return t;
		}
		if (type == EaseType.spring)
		{
			return 1f - Mathf.Cos(t * Mathf.PI * 2.5f) * Mathf.Exp(-5f * t);
		}
		if (type == EaseType.punch)
		{
			// Swings past the start and comes back to it.
			return Mathf.Sin(t * Mathf.PI * 3f) * (1f - t);
		}
		// Each family has in, out and in-out, in that order.
		int family = (no < (int)EaseType.linear) ? no / 3 : 7 + (no - (int)EaseType.easeInBounce) / 3;
		int mode = (no < (int)EaseType.linear) ? no % 3 : (no - (int)EaseType.easeInBounce) % 3;
		switch (mode)
		{
		case 0:
			return EaseIn(family, t);
		case 1:
			return 1f - EaseIn(family, 1f - t);
		default:
			return (t < 0.5f) ? EaseIn(family, t * 2f) / 2f : 1f - EaseIn(family, 2f - t * 2f) / 2f;
		}
	}

	private static float EaseIn(int family, float t)
	{
		switch (family)
		{
		case 0: case 1: case 2: case 3:
			return Mathf.Pow(t, family + 2);
		case 4:
			return 1f - Mathf.Cos(t * Mathf.PI / 2f);
		case 5:
			return (t <= 0f) ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
		case 6:
			return 1f - Mathf.Sqrt(1f - t * t);
		case 7:
			return 1f - BounceOut(1f - t);
		case 8:
			return t * t * (2.70158f * t - 1.70158f);
		default:
			if (t <= 0f || 1f <= t)
			{
				return t;
			}
			return -Mathf.Pow(2f, 10f * (t - 1f)) * Mathf.Sin((t - 1.075f) * 2f * Mathf.PI / 0.3f);
		}
	}

	private static float BounceOut(float t)
	{
		if (t < 1f / 2.75f)
		{
			return 7.5625f * t * t;
		}
		if (t < 2f / 2.75f)
		{
			t -= 1.5f / 2.75f;
			return 7.5625f * t * t + 0.75f;
		}
		if (t < 2.5f / 2.75f)
		{
			t -= 2.25f / 2.75f;
			return 7.5625f * t * t + 0.9375f;
		}
		t -= 2.625f / 2.75f;
		return 7.5625f * t * t + 0.984375f;
	}
}
