// Stand-in for NGUI (not the real library): BetterList<T>, a growable list with a public item count.
using System.Collections;
using System.Collections.Generic;

public class BetterList<T> : IEnumerable<T>
{
	// Storage; only the first size items are in the list.
	T[] mBuffer;

	/// <summary>Number of items in the list.</summary>
	public int size = 0;

	/// <summary>The item at i; as with an array, a slot past size but within the storage reads (and writes) as is.</summary>
	public T this[int i]
	{
		get { return mBuffer[i]; }
		set { mBuffer[i] = value; }
	}

	public IEnumerator<T> GetEnumerator()
	{
		for (int i = 0; i < size; ++i) yield return mBuffer[i];
	}

	IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

	public void Add(T item)
	{
		if (mBuffer == null || size == mBuffer.Length)
			System.Array.Resize(ref mBuffer, mBuffer == null ? 32 : mBuffer.Length * 2);
		mBuffer[size++] = item;
	}

	public void Clear()
	{
		if (mBuffer != null) System.Array.Clear(mBuffer, 0, mBuffer.Length);
		size = 0;
	}

	/// <summary>Removes the first item equal to item; false when there is none.</summary>
	public bool Remove(T item)
	{
		EqualityComparer<T> comp = EqualityComparer<T>.Default;
		for (int i = 0; i < size; ++i)
		{
			if (comp.Equals(mBuffer[i], item))
			{
				RemoveAt(i);
				return true;
			}
		}
		return false;
	}

	/// <summary>Removes the item at index; an index outside the list is left alone.</summary>
	public void RemoveAt(int index)
	{
		if (index < 0 || index >= size) return;
		--size;
		System.Array.Copy(mBuffer, index + 1, mBuffer, index, size - index);
		mBuffer[size] = default(T);
	}
}
