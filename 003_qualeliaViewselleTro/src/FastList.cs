/*
 * A growable array list: Add appends one to four items, doubling the backing array whenever they
 * would not fit, and ToArray copies out the first Count items.
 */
using System;
using System.Collections.Generic;

namespace qualelia.View.selleTro
{
	class FastList<T>
	{
		private int count;
		private T[] data;

		public FastList(int initialCapacity)
		{
			count = 0;
			data = new T[initialCapacity];
		}

		public int Count { get { return count; } }
		
		/// <summary>
		/// Doubles the capacity; a capacity of 0 grows to 1. Add doubles until its items fit.
		/// </summary>
		private void DoubleCapacity()
		{
			T[] newData = new T[Math.Max(data.Length * 2, 1)];
			data.CopyTo(newData, 0);
			data = newData;
		}

		public void Add(T p)
		{
			if (count + 1 > data.Length) DoubleCapacity();
			data[count++] = p;
		}

		public void Add(T p1, T p2)
		{
			while (count + 2 > data.Length) DoubleCapacity();
			data[count++] = p1;
			data[count++] = p2;
		}

		public void Add(T p1, T p2, T p3)
		{
			while (count + 3 > data.Length) DoubleCapacity();
			data[count++] = p1;
			data[count++] = p2;
			data[count++] = p3;
		}
		public void Add(T p1, T p2, T p3, T p4)
		{
			while (count + 4 > data.Length) DoubleCapacity();
			data[count++] = p1;
			data[count++] = p2;
			data[count++] = p3;
			data[count++] = p4;
		}
				
		public void Clear()
		{
			// Only the count is reset; the backing array keeps its size and its old items, which
			// later Add calls overwrite.
			count = 0;
		}

		public T[] ToArray()
		{
			// The copy holds exactly Count items, so it stays valid after later Clear or Add
			// calls.
			T[] copy = new T[count];
			Array.Copy(data, 0, copy, 0, count);
			return copy; 
		}

		public T this [int i]
		{
			get{ return data[i]; }
		}
	}
}
