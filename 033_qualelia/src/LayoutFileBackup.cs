/*
 * Holds one cached file's bytes together with the set of layout GUIDs that reference it, which
 * starts out empty.
 */
using System;
using System.Collections.Generic;

public class LayoutFileBackup
{
	private byte[] content;

	public byte[] Content
	{
		get
		{
			return this.content;
		}
		set
		{
			this.content = value;
		}
	}

	public ISet<Guid> ReferencingLayouts
	{
		get
		{
			return this.referencingLayouts;
		}
		set
		{
			this.referencingLayouts = value;
		}
	}

	private ISet<Guid> referencingLayouts = new HashSet<Guid>();
}
