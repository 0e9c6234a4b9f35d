/*
 * A stack kept in a List whose last element is the top, so Push, Peek and Pop all work at the
 * list's end; enumeration yields the items from top to bottom.
 */
using System.Collections;
using System.Collections.Generic;

public class PseudoStack<T> : IEnumerable<T>
{
	private readonly List<T> items = new List<T>();

	public int Count
	{
		get { return items.Count; }
	}

	public void Push(T item)
	{
		items.Add(item);
	}

	public T Peek()
	{
		// On an empty stack the index is -1, so this throws ArgumentOutOfRangeException, and Pop
		// fails the same way because it calls Peek first.
		return items[items.Count - 1];
	}

	public T Pop()
	{
		T top = Peek();
		items.RemoveAt(items.Count - 1);
		return top;
	}

	public bool Contains(T item)
	{
		return items.Contains(item);
	}

	public void PopFirst(T item)
	{
		// Removes the copy nearest the top, wherever it sits in the stack; an item that is not
		// present is ignored.
		int index = items.LastIndexOf(item);
		if (index >= 0)
			items.RemoveAt(index);
	}

	public void Clear()
	{
		items.Clear();
	}

	public IEnumerator<T> GetEnumerator()
	{
		for (int i = items.Count - 1; i >= 0; i--)
			yield return items[i];
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}
}
