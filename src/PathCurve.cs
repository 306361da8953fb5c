using UnityEngine;

/// <summary>
/// A smooth curve through its points (a Catmull-Rom spline, the end points repeated). UpdateCurveData
/// samples it again from the points' current positions; GetPosition(t) walks it by arc length, t from
/// 0 at the first point to 1 at the last.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Misc/Path Curve")]
public class PathCurve : MonoBehaviour
{
	public Transform[] points = new Transform[0];
	public int samplesPerSegment = 16;

	private Vector3[] samples = new Vector3[0];
	private float[] sampleDistances = new float[0];
	private float curveLength;

	public virtual void UpdateCurveData()
	{
		int pointCount = 0;
		foreach (Transform point in points) if (point != null) pointCount++;
		Vector3[] positions = new Vector3[pointCount];
		pointCount = 0;
		foreach (Transform point in points) if (point != null) positions[pointCount++] = point.position;

		if (positions.Length < 2) {
			samples = positions;
			sampleDistances = new float[positions.Length];
			curveLength = 0;
			return;
		}

		int segments = positions.Length - 1;
		int perSegment = Mathf.Max(1, samplesPerSegment);
		samples = new Vector3[segments * perSegment + 1];
		sampleDistances = new float[samples.Length];
		for (int s = 0; s < segments; s++) {
			Vector3 p0 = positions[Mathf.Max(s - 1, 0)];
			Vector3 p1 = positions[s];
			Vector3 p2 = positions[s + 1];
			Vector3 p3 = positions[Mathf.Min(s + 2, positions.Length - 1)];
			for (int i = 0; i < perSegment; i++) {
				samples[s * perSegment + i] = CatmullRom(p0, p1, p2, p3, (float)i / perSegment);
			}
		}
		samples[samples.Length - 1] = positions[positions.Length - 1];
		curveLength = 0;
		for (int i = 1; i < samples.Length; i++) {
			curveLength += Vector3.Distance(samples[i - 1], samples[i]);
			sampleDistances[i] = curveLength;
		}
	}

	public static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
	{
		float t2 = t * t;
		float t3 = t2 * t;
		return 0.5f * ((2 * p1) + (p2 - p0) * t + (2 * p0 - 5 * p1 + 4 * p2 - p3) * t2 + (3 * p1 - p0 - 3 * p2 + p3) * t3);
	}

	public virtual float GetCurveLength()
	{
		if (samples.Length == 0) UpdateCurveData();
		return curveLength;
	}

	/// <summary>
	/// The point at the fraction t (clamped to 0..1) of the curve's length.
	/// </summary>
	public virtual Vector3 GetPosition(float t)
	{
		if (samples.Length == 0) UpdateCurveData();
		if (samples.Length == 0) return transform.position;
		if (samples.Length == 1 || curveLength <= 0) return samples[0];
		float distance = Mathf.Clamp01(t) * curveLength;
		for (int i = 1; i < samples.Length; i++) {
			if (sampleDistances[i] >= distance) {
				float span = sampleDistances[i] - sampleDistances[i - 1];
				return Vector3.Lerp(samples[i - 1], samples[i], span > 0 ? (distance - sampleDistances[i - 1]) / span : 0);
			}
		}
		return samples[samples.Length - 1];
	}
}
