using System.Collections.Generic;

// bounded FIFO: ItemAt(0) is the newest item; adding to a full buffer drops the oldest
public class FifoBuffer<T> {

	private int capacity;
	private List<T> items = new List<T>();

	public FifoBuffer(int capacity) {
		this.capacity = capacity;
	}

	public int Count {
		get { return items.Count; }
	}

	public void Add(T item) {
		items.Insert(0, item);
		// Capacity 3 holding c,b,a: Add(d) gives d,c,b. A capacity of 0 or less keeps nothing.
		if (items.Count > capacity) {
			items.RemoveAt(items.Count - 1);
		}
	}

	public void Remove(T item) {
		items.Remove(item);
	}

	public T ItemAt(int index) {
		return items[index];
	}
}
