/// <summary>
/// Three performance levels, with values 0 (High), 1 (Medium) and 2 (Low).
/// </summary>
public enum PerformanceLevel
{
	High,
	Medium,
	Low
}
