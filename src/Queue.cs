using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

  class Node<T>
  {
    public Node<T> Next;
    public T Value;
    public Node(T value, Node<T> next)
    {
      Next = next;
      Value = value;
    }
  }

  /// <summary>
  /// FIFO queue on a singly linked list. Peek and Dequeue on an empty queue return default(T), so
  /// an empty queue and a stored default look the same.
  /// </summary>
  public class Queue<T>
  {

    // Fields
    private uint _count; //number of objects in the queue.
    private Node<T> _head; // First Object is Queue.
    private Node<T> _tail; // Last Object in the Queue.
    private Node<T> _temp; // Helper Node to remove nodes from the queue

    // Checks, if the Queue Empty
    public bool IsEmpty { get { return _count == 0; } }
    public uint Count { get { return _count; } }

    // Returns the top object in the Queue, not removing it from the queue.
    public T Peek()
    {
      if (IsEmpty)
      {
        return default(T);
      }
      return _head.Value;
    }

    // Places an object to the Back of the Queue
    public void Enqueue(T obj)
    {
      if (_count == 0)
        _head = _tail = new Node<T>(obj, _head);
      else
      {
        // _tail.Next is always null here, so the new node ends the list.
        _tail.Next = new Node<T>(obj, _tail.Next);
        _tail = _tail.Next;
      }

      ++_count;
    }

    // Returns the next object in queue, removing it from the queue.
    public T Dequeue()
    {
      if (IsEmpty)
      {
        return default(T);
      }
      _temp = _head;
      // _tail is left on the removed node when the queue empties; Enqueue tests _count, not _tail,
      // so it is never used.
      _head = _head.Next;
      --_count;
      return _temp.Value;
    }

    // Removes All The Objects From the Queue
    public void Clear()
    {
      _count = 0;
      _head = _tail = _temp = null;
    }

    public override string ToString()
    {
      string queue = "(";

      // Uses the shared _temp field, e.g. items 1, 2, 3 give "(1, 2, 3)".
      _temp = _head;
      while (_temp != null)
      {
        queue += _temp.Value + (_temp.Next != null ? ", " : string.Empty);
        _temp = _temp.Next;
      }

      queue += ")";

      return queue;
    }
  }

  /// <summary>
  /// Unrelated to Queue&lt;T&gt; and has no members.
  /// </summary>
  public class Queue
  {
    public Queue()
    {
    }
  }
