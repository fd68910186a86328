/*
 * Calls timerHendler up to count times, timeMS apart, through a chain of coroutines. pause cancels
 * the pending call and undoes its count, so start resumes with the calls left. stop sets counter
 * to 1, so the cancelled tick brings it back to 0 and start runs all count calls again.
 */
using UnityEngine;
using System.Collections;

public class Timer : MonoBehaviour
{
	public delegate void Func(Timer target);
	
	private int counter;
	private bool _pause;

	public Timer.Func timerHendler;

	private int  count;
	private int  timeMS;

	public void newTimer(int _count, int _timeMS)
	{
		counter = 0;
		count = _count;
		timeMS = _timeMS;
	}
	public void start()
	{
		if (counter < count) {
			StartCoroutine(Tick(count, timeMS));		
		}
	}
	public void stop()
	{
		counter = 1;
		_pause = true;
	}
	
	IEnumerator Tick(int count, int timeMS) {
		
		// Counting happens before the wait, so a cancelled tick must subtract itself again.
		counter++;
		yield return new WaitForSeconds(timeMS / 1000f);
		if (!_pause) {
			timerHendler(this);
			if (counter < count) {
				StartCoroutine(Tick(count, timeMS));	
			}
		}else{
			counter--;
			_pause = false;
		}
	}
	public void pause()
	{
		_pause = true;
	}
}
