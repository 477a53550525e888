// Stand-in for NGUI (not the real library): BetterList<T>, a growable list with a public item count.
using System.Collections;
using System.Collections.Generic;

public class BetterList<T> : IEnumerable<T>
{
	// Storage; only the first size items are in the list.
	T[] mBuffer;

	/// <summary>Number of items in the list.</summary>
	public int size = 0;

	public T this[int i]
	{
		get
		{
			if (i < 0 || i >= size) throw new System.ArgumentOutOfRangeException("i");
			return mBuffer[i];
		}
		set
		{
			if (i < 0 || i >= size) throw new System.ArgumentOutOfRangeException("i");
			mBuffer[i] = value;
		}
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

	public void RemoveAt(int index)
	{
		if (index < 0 || index >= size) throw new System.ArgumentOutOfRangeException("index");
		--size;
		System.Array.Copy(mBuffer, index + 1, mBuffer, index, size - index);
		mBuffer[size] = default(T);
	}
}
