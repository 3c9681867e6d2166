using System.IO.Ports;
using UnityEngine;

/// <summary>
/// Sends text to the vibration device over its serial port. The port name is the setting
/// SERIAL_PORT (default COM3).
/// </summary>
public class SerialManager : MonoBehaviour
{
    private const int BAUDRATE = 9600;
    private static SerialPort serialPort;

    public static void Write(string message)
    {
        try
        {
            if (serialPort == null || !serialPort.IsOpen)
            {
                serialPort = new SerialPort(System.Environment.GetEnvironmentVariable("SERIAL_PORT") ?? "COM3", BAUDRATE);
                serialPort.Open();
            }
            serialPort.Write(message);
        }
        catch (System.Exception e)
        {
            // 振動デバイスがつながっていなくても入力は続ける
            Debug.Log("Serial : " + e.Message);
            serialPort = null;
        }
    }
}
