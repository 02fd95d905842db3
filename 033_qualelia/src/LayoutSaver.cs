/*
 * Accumulates the distinct file names of one save; the set ignores duplicates.
 */
using System.Collections.Generic;

public class LayoutSaver
{
	public ISet<string> Files
	{
		get
		{
			return this.files;
		}
	}

	public void AddFile(string fileName)
	{
		this.Files.Add(fileName);
	}

	private readonly ISet<string> files = new HashSet<string>();
}
