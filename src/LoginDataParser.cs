/*
 * Checks a LitJson response's retcode: a positive code shows its message in a one-button box and
 * counts as an error. The next step then receives the "data" member, or null without one, unless
 * an error occurred and continueWhenError is false.
 */
using System;
using UnityEngine;
using LitJson;

//["retcode":1000, "message":"非法签名"]
//["retcode":2, "data":[PTime, PUID, PSign, Puname, PWSign]]
//["retcode":129, "message":"账号已被封停"]
public class LoginDataParser
{
    public delegate void nextStep(JsonData data);

    public  static void HandleDataFromResponse(JsonData jsonData, bool continueWhenError, nextStep ns)
    {
        bool error = false;

        try {
            // Zero or below counts as success; only JsonException is caught, so other failures
            // reach the caller.
            int retCode = int.Parse(jsonData["retcode"].ToString());
            if (retCode > 0)
            {
                string message = (string)jsonData["message"];

                MessageBox.CreateMessageBox(MessageBox.Type.SINGLE_BUTTON, message, new string[] { "OK" }, new MessageBox.ButtonOnclicked[] { 
                    delegate(MessageBox box) {
                    box.Finish(); 
                    } 
                }
                );

                Debug.Log("message: " + message);
                error = true;
            }
      
        }
        catch (JsonException e)
        {
            error = true;
            Debug.Log("json parser error: " + e.Message);
        }

        if (!error || (error && continueWhenError))
        {
            ns(jsonData.Contains("data") ? jsonData["data"] : null);
        }
    }

    /// <summary>
    /// Returns null for null input and, after logging, for text LitJson can't parse.
    /// </summary>
    public JsonData toJsonData(string jsonStr)
    {
        if (jsonStr == null)
        {
            return null;
        }
        try
        {
            JsonData jsonData = JsonMapper.ToObject(jsonStr);
            return jsonData;
        }
        catch (JsonException e)
        {
            Debug.Log("json parser error: " + e.Message);
        }
        return null;
    }
}
