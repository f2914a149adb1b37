// Replacement for iTween: Hash, and PunchPosition/PunchRotation as a decaying shake of the object's local position or rotation.
using System;
using System.Collections;
using UnityEngine;

public class iTween
{
	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void PunchPosition(GameObject target, Hashtable args)
	{
		Start(target, args, false);
	}

	public static void PunchRotation(GameObject target, Hashtable args)
	{
		Start(target, args, true);
	}

	static void Start(GameObject target, Hashtable args, bool rotation)
	{
		Punch p = target.AddComponent<Punch>();
		p.rotation = rotation;
		p.amount = new Vector3(Get(args, "x"), Get(args, "y"), Get(args, "z"));
		p.delay = Get(args, "delay");
		// Only x, y, z, delay and time are read. Other keys such as space or oncomplete are
		// ignored here, though iTween honours them.
		p.time = args.ContainsKey("time") ? Get(args, "time") : 1f;
	}

	static float Get(Hashtable args, string key)
	{
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : 0f;
	}

	/// <summary>Adds amount * sin(3πp) * (1 - p) over p = 0..1 of the time, then removes itself.</summary>
	public class Punch : MonoBehaviour
	{
		public bool rotation;
		public Vector3 amount;
		public float delay, time;
		float elapsed;
		float applied;

		void Update()
		{
			elapsed += Time.deltaTime;
			float p = time <= 0f ? 1f : Math.Min(1f, Math.Max(0f, (elapsed - delay) / time));
			float k = (float)(Math.Sin(3 * Math.PI * p) * (1 - p));
			float d = k - applied;
			applied = k;
			Vector3 v = rotation ? transform.localEulerAngles : transform.localPosition;
			v = new Vector3(v.x + amount.x * d, v.y + amount.y * d, v.z + amount.z * d);
			if (rotation) transform.localEulerAngles = v; else transform.localPosition = v;
			if (p >= 1f) Destroy(this);
		}
	}
}
