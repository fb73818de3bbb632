/*
 * Holds rules text from the JSON text field, and reports success even when the field is absent.
 */
using LitJson;

public class SToumentInfo:VOData
{
    public string rulerText;
    public override bool InitFromJson(JsonData jsonData)
    {
        if(jsonData.Contains("text"))
        {
            rulerText = jsonData["text"].ToString();
        }
        return true;
    }
}
