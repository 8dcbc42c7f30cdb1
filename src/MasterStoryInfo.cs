/*
 * Master story record with its image, text, progress value and zone, read through HistoryService.
 */
using System;

[Serializable]
public class MasterStoryInfo : MasterModel
{
	public MasterStoryInfo()
	{
	}

	public string ImageStory { get; set; }

	public string Story { get; set; }

	public int Progress { get; set; }

    public int Zone { get; set; }
}
