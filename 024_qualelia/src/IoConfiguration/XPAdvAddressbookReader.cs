using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace qualelia.IoConfiguration
{
	/// <summary>
	/// Reads the X-Pact address book files the address book builder writes: a header ending with an
	/// empty line ("NrBlocks:" gives the number of top blocks), then per block a line "name, image,
	/// number of variables, number of blocks[, array type, element size]" (tab separated, indented
	/// by its level) followed by its variables "name, type, type number, EP number, offset,
	/// description[, element size]" and its blocks. Reflective memory books have blocks
	/// "name, number of variables" and variables "name, type, unit, description, offset, description 2".
	/// </summary>
	static class XPAdvAddressbookReader
	{
		public static void ReadBlocks(CXPAdvResource resource, string file)
		{
			Queue<string[]> lines = Lines(file);
			int n = lines.Count > 0 ? HeaderBlocks(lines) : 0;
			for (int i = 0; i < n && lines.Count > 0; i++)
				resource.Blocks.Add(ReadBlock(lines, resource));
		}

		static CXPAdvBlock ReadBlock(Queue<string[]> lines, CXPAdvSymbolObject parent)
		{
			string[] f = lines.Dequeue();
			int image = Int(f, 1), nrVars = Int(f, 2), nrBlocks = Int(f, 3);
			CXPAdvBlock block = f.Length > 5 && parent is CXPAdvBlock
				? new CXPAdvArrayBlock((CXPAdvBlock)parent, f[0], image, f[4], Int(f, 5))
				: new CXPAdvBlock(parent, f[0], image);
			for (int i = 0; i < nrVars && lines.Count > 0; i++)
			{
				string[] v = lines.Dequeue();
				string description = v.Length > 5 ? v[5] : "";
				block.Variables.Add(v.Length > 6
					? new CXPAdvArrayVar(block, v[0], v[1], Int(v, 2), Int(v, 3), Int(v, 4), description, Int(v, 6))
					: new CXPAdvVar(block, v[0], v[1], Int(v, 2), Int(v, 3), Int(v, 4), description));
			}
			for (int i = 0; i < nrBlocks && lines.Count > 0; i++)
				block.Blocks.Add(ReadBlock(lines, block));
			return block;
		}

		public static void ReadRfmBlocks(CXPAdvRfmVars rfm, string file)
		{
			Queue<string[]> lines = Lines(file);
			int n = lines.Count > 0 ? HeaderBlocks(lines) : 0;
			for (int i = 0; i < n && lines.Count > 0; i++)
			{
				string[] f = lines.Dequeue();
				CXPAdvRfmBlock block = new CXPAdvRfmBlock(rfm, f[0]);
				rfm.Blocks.Add(block);
				int nrVars = Int(f, 1);
				for (int j = 0; j < nrVars && lines.Count > 0; j++)
				{
					string[] v = lines.Dequeue();
					block.Variables.Add(new CXPAdvRfmVar(block, v[0], Field(v, 1), Field(v, 2), Field(v, 3), Field(v, 5), Int(v, 4)));
				}
			}
		}

		/// <summary>Takes the header lines off; the number of top blocks it gives.</summary>
		static int HeaderBlocks(Queue<string[]> lines)
		{
			int n = 0;
			while (lines.Count > 0)
			{
				string[] f = lines.Dequeue();
				if (f.Length == 1 && f[0].Length == 0)
					break;
				if (f[0] == "NrBlocks:")
					n = Int(f, 1);
			}
			return n;
		}

		/// <summary>The lines of the file split at tabs, the indent taken off (empty lines only in the header).</summary>
		static Queue<string[]> Lines(string file)
		{
			Queue<string[]> lines = new Queue<string[]>();
			bool header = true;
			foreach (string line in File.ReadAllLines(file, Encoding.GetEncoding(1252)))
			{
				if (!header && line.Trim().Length == 0)
					continue;
				if (line.Length == 0)
					header = false;
				lines.Enqueue(line.TrimStart('\t').Split('\t'));
			}
			return lines;
		}

		static string Field(string[] f, int i)
		{
			return i < f.Length ? f[i] : "";
		}

		static int Int(string[] f, int i)
		{
			int n;
			return i < f.Length && int.TryParse(f[i], out n) ? n : 0;
		}
	}
}
