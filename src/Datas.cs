/*
 * Plain event records, each pairing a frame with an event type and one integer: a point in
 * Level4FrameEvent and a direction in Level4FrameEventMove.
 */
using UnityEngine;
using DRADELIX;
public class Level4FrameEvent{
	public Level4FrameEvent(float f,EventType t,int p){
		frame = f;
		type = t;
		point = p;
	}

	[Header("Event Info")]
	public EventType type = EventType.Mushroom;
	public enum EventType
	{
		Mushroom = 0,Wood = 1
	}
	public float frame;
	public int point;
}

public class Level4FrameEventMove{
	public Level4FrameEventMove(float f,EventType t,int d){
		frame = f;
		type = t;
		direction = d;
	}
	[Header("Event Info")]
	public EventType type = EventType.Jump;
	public enum EventType
	{
		/// <summary>
		/// Values start at 2, clear of the other enum's 0 and 1.
		/// </summary>
		Jump = 2,Move = 3,Stop = 4
	}
	public float frame;
	public int direction;//方向。可以根据index自行解析方向。0为方向右，1为方向左，5为下
}
