/*
 * Describes one web request (key, URL, form, callback, cookie and repeat settings) together with
 * its live WWW handle and start time.
 */
using UnityEngine;
public class SRequestOrder
{
    public string key;
    public string url;
    public WWW www;
    public WWWForm formData;
    public float requestTime;
    public OnResponse response;
    public bool bDelay;
    public bool bUseCookie = true;
    public bool bcanRepeate;   
    public int repeateCount;

    public SRequestOrder() { }

    /// <summary>
    /// Copies the request description but not www or requestTime, and clears bDelay, so the copy is
    /// a fresh, undelayed resend; formData still refers to the same WWWForm object.
    /// </summary>
    public SRequestOrder(SRequestOrder other)
    {
        key = other.key;
        url = other.url;
        formData = other.formData;
        response = other.response;
        bcanRepeate = other.bcanRepeate;
        repeateCount = other.repeateCount;
        bUseCookie = other.bUseCookie;
        bDelay = false;
    }
}  
