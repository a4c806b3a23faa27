using System.Text;
using UnityEngine;
using Boomlagoon.JSON;

/// <summary>
/// A real-time message is the UTF-8 text of a JSON object holding its "Name": a JSONObject value is sent
/// as its own keys plus Name, any other value as {"Name": name, "Value": value}.
/// </summary>
public static class ByteConverter
{
    public static void SendMessageAll(bool reliable, string name, JSONValue value)
    {
        GPGMultiplayer.sendMessageToAll(reliable, GetBytes(name, value));
    }

    public static void SendMessage(bool reliable, string name, JSONValue value, string participantId)
    {
        GPGMultiplayer.sendMessage(reliable, participantId, GetBytes(name, value));
    }

    static byte[] GetBytes(string name, JSONValue value)
    {
        JSONObject json = value.Obj != null ? JSONObject.Parse(value.Obj.ToString()) : new JSONObject { { "Name", name }, { "Value", value } };
        json.Add("Name", name);
        return Encoding.UTF8.GetBytes(json.ToString());
    }

    public static JSONObject GetJSONObject(byte[] message)
    {
        return JSONObject.Parse(Encoding.UTF8.GetString(message));
    }

    public static string GetName(byte[] message)
    {
        return GetJSONObject(message).GetString("Name");
    }

    public static string GetString(byte[] message)
    {
        return GetJSONObject(message).GetString("Value");
    }

    public static int GetInt(byte[] message)
    {
        return (int)GetJSONObject(message).GetNumber("Value");
    }

    /// <summary>
    /// Reads the engine's "(x, y, z)".
    /// </summary>
    public static Vector3 ConvertStringToVector3(string text)
    {
        string[] parts = text.Trim('(', ')').Split(',');
        return new Vector3(float.Parse(parts[0]), float.Parse(parts[1]), float.Parse(parts[2]));
    }

    /// <summary>
    /// Rows are separated by ';' and the cells of a row by ','.
    /// </summary>
    public static string ConvertInt2DToString(int[,] array)
    {
        string[] rows = new string[array.GetLength(0)];
        for (int i = 0; i < rows.Length; i++)
        {
            int[] row = new int[array.GetLength(1)];
            for (int j = 0; j < row.Length; j++)
            {
                row[j] = array[i, j];
            }
            rows[i] = string.Join(",", row);
        }
        return string.Join(";", rows);
    }

    public static int[,] ConvertStringToInt2D(string text)
    {
        string[] rows = text.Split(';');
        int[,] array = new int[rows.Length, rows[0].Split(',').Length];
        for (int i = 0; i < rows.Length; i++)
        {
            string[] row = rows[i].Split(',');
            for (int j = 0; j < row.Length; j++)
            {
                array[i, j] = int.Parse(row[j]);
            }
        }
        return array;
    }
}
