/// <summary>
/// Holds image layout settings with constructor defaults; callers may change them, then call
/// Validate, which throws ArgumentException when any numeric setting is not positive.
/// </summary>
public class CGanttChartImageOption10
{
	public int HeadingHeightPx { get; set; }
	public int MilestoneRowHeightPx { get; set; }
	public int NumItemSlice { get; set; }
	public bool ToggleHeaderSlice { get; set; }

	public CGanttChartImageOption10()
	{
		this.HeadingHeightPx = 59;
		this.MilestoneRowHeightPx = 28;
		this.NumItemSlice = 10;
		this.ToggleHeaderSlice = true;
	}

	public void Validate()
	{
		bool lIsValid = true;

		// ToggleHeaderSlice is not checked, and zero fails just as a negative value does.
		if (
			this.HeadingHeightPx <= 0
			|| this.MilestoneRowHeightPx <= 0
			|| this.NumItemSlice <= 0
		)
		{
			lIsValid = false;
		}

		if (!lIsValid)
		{
			throw new System.ArgumentException("CGanttChartImageOption10 :: is not configured correctly");
		}
	}
}
