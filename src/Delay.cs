/*
 * Runs actions later through coroutines on a lazily created, shared GameObject: after a delay, at
 * the end of the frame, every interval or every frame for a duration, or according to a polled
 * condition. Named delays are kept in a dictionary so they can be cancelled before they fire.
 * Clear stops every coroutine on this object and forgets all names.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Delay : MonoBehaviour {
    public static Delay _instance = null;

    private delegate bool Test();

    private Dictionary<string, Coroutine> _coroutines = new Dictionary<string, Coroutine>();

    public static Delay Instance {
        get {
            if (_instance == null) {
                _instance = (new GameObject("Delay")).AddComponent<Delay>();
            }
            return _instance;
        }
    }

    void OnDestroy() {
        if (_instance == this) {
            _instance = null;
        }
    }

    public void Clear() {
		StopAllCoroutines();
		_coroutines.Clear();
	}

    /// <summary>
    /// Returns the Coroutine so the caller can stop it.
    /// </summary>
    public Coroutine InvokeWithDelay(Action method, float delay) {
        return StartCoroutine(InvokeMethodWithDelay(method, delay));
    }

    public void InvokeWithDelay(Action<object> method, object obj, float delay) {
        StartCoroutine(InvokeMethodWithDelay(method, obj, delay));
    }

    /// <summary>
    /// Dictionary.Add throws if the same mark is still pending. The entry is removed when the delay
    /// fires, so the mark can be reused after that.
    /// </summary>
    public void InvokeWithDelay(Action method, float delay, string mark) {
        if (string.IsNullOrEmpty(mark)) {
            Debug.LogError("Mark is null or empty");
            return;
        }
        _coroutines.Add(mark, StartCoroutine(InvokeMethodWithDelay(method, delay, mark)));
    }

    /// <summary>
    /// An unknown mark does nothing.
    /// </summary>
    public void RemoveInvokeWithDelay(string mark) {
        Coroutine outCoroutine = null;
        _coroutines.TryGetValue(mark, out outCoroutine);
        if (outCoroutine != null) {
            StopCoroutine(outCoroutine);
        }        
        _coroutines.Remove(mark);        
    }

    public void InvokeInNextFrame(Action method) {
        StartCoroutine(InvokeMethodInNextFrame(method));
    }

    public void InvokeWithUpdate(Action method, float duration, float updateDelay) {
		StartCoroutine(InvokeMethodWithUpdate(method, duration, updateDelay));
	}

    public void InvokeWithUpdate(Action method, float duration = float.PositiveInfinity, Action onComplete = null) {
        StartCoroutine(InvokeMethodWithUpdate(method, duration, onComplete));
    }

    /// <summary>
    /// Waits while test returns true, then runs method once.
    /// </summary>
    public YieldInstruction InvokeWaitUntil(Action method, Func<bool> test) {
		return StartCoroutine(InvokeMethodWaitUntil(method, test));
	}

	/// <summary>
	/// Checks test before each frame and runs method after each wait for as long as test stays
	/// true.
	/// </summary>
	public void InvokeUntil(Action method, Func<bool> test) {
		StartCoroutine(InvokeMethodUntil(method, test));
	}

    IEnumerator InvokeMethodWithDelay(Action method, float delay) {
        // A zero delay runs the method synchronously inside the StartCoroutine call. Only this
        // path goes through InvokeIfNotNull; the delayed path calls method directly.
        if (delay == 0) {
            Helpers.InvokeIfNotNull(method);
            yield break;
        }
        yield return new WaitForSeconds(delay);
        method();
    }

    IEnumerator InvokeMethodWithDelay(Action<object> method, object obj, float delay) {
        yield return new WaitForSeconds(delay);
        method(obj);
    }

    IEnumerator InvokeMethodWithDelay(Action method, float delay, string mark) {
        yield return new WaitForSeconds(delay);
        // The mark is removed before the method runs, so the method can schedule the same mark
        // again.
        _coroutines.Remove(mark);
        method();
    }

    /// <summary>
    /// The method is called at once, then every updateDelay seconds. Example: duration 1 and
    /// updateDelay 0.3 give calls at timer values 1, 0.7, 0.4 and 0.1, then the loop stops at -0.2.
    /// </summary>
    IEnumerator InvokeMethodWithUpdate(Action method, float duration, float updateDelay) {
        float timer = duration;
        while (timer >= 0f) {
            method();
            yield return new WaitForSeconds(updateDelay);
            timer -= updateDelay;
        }
    }

    /// <summary>
    /// Counts frame time. With the default infinite duration it never ends on its own, so
    /// onComplete never fires.
    /// </summary>
    IEnumerator InvokeMethodWithUpdate(Action method, float duration, Action onComplete = null) {
        float timer = duration;
        while (timer >= 0f) {
            method();
            yield return new WaitForEndOfFrame();
            timer -= Time.deltaTime;
        }
        Helpers.InvokeIfNotNull(onComplete);
    }

    /// <summary>
    /// WaitForEndOfFrame resumes after the current frame has rendered.
    /// </summary>
    IEnumerator InvokeMethodInNextFrame(Action method) {
		yield return new WaitForEndOfFrame();
		Helpers.InvokeIfNotNull(method);
	}

	IEnumerator InvokeMethodWaitUntil(Action method, Func<bool> test) {
		while (test()) {
			yield return new WaitForEndOfFrame();
		}
		Helpers.InvokeIfNotNull(method);
	}

	IEnumerator InvokeMethodUntil(Action method, Func<bool> test) {
		while (test()) {
			yield return new WaitForEndOfFrame();
			Helpers.InvokeIfNotNull(method);
		}
	}
}
