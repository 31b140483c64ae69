using System.Collections.Generic;

public class Queue
{
	public Queue()
	{
	}
}
