/*
 * Switches a canvas among a fio/email panel, an IP panel and a sending panel, passing data to an
 * IpBeh located once at Start. IpButton and IpClose toggle between the fio and IP panels;
 * IpConfirm stores and saves the typed address before closing. StartFio shows the sending panel
 * and hands the texts to IpBeh, SendResult shows the outcome with the back button, and BackPressed
 * restores the initial state.
 */
using UnityEngine;
using UnityEngine.UI;
using Vuforia;

public class FioCanvasScripts : MonoBehaviour
{
   

   
    IpBeh ipBeh;
    public Text sendResult;
    public GameObject sendPanel;
    public GameObject fioPanel;
    public GameObject ipPanel;

    public InputField ipField;
    public InputField fio;
    public InputField email;
    public GameObject backButt;

    void Start ()
    {
        // FindObjectOfType returns null when no active IpBeh exists, and the other methods use
        // ipBeh without checking.
        ipBeh = FindObjectOfType<IpBeh>();
    }
   
    public void IpButton()
    {
        ipPanel.SetActive(true);
        fioPanel.SetActive(false);
        if (ipBeh.GetIp() != string.Empty && ipBeh.GetIp() != null)
        {
            ipField.text = ipBeh.GetIp();
        }
        else
        {
            ipField.text = string.Empty;
        }
       
    }

    public void FioClose()
    {
        CameraDevice.Instance.Start();
        ipBeh.gameObject.SetActive(true);
        ipBeh.fioCanvas.gameObject.SetActive(false);
    }

    public void IpClose()
    {
        ipField.text = string.Empty;
        fioPanel.SetActive(true);
        ipPanel.SetActive(false);
    }

    public void IpConfirm()
    {
        ipBeh.SetIp(ipField.text);
        ipBeh.SaveIpadress();
        IpClose();

    }

    public void StartFio()
    {
        sendPanel.SetActive(true);
        ipBeh.SendData(fio.text, email.text);
    }

    public void SendResult(bool result)
    {
        if(result)
        {
            sendResult.text = "Completed";
        }
        else
        {
            sendResult.text = "Error";
        }
        backButt.SetActive(true);
    }

    public void BackPressed()
    {
        sendResult.text = "Sending";
        sendPanel.SetActive(false);
        backButt.SetActive(false);
        fio.text = string.Empty;
        email.text = string.Empty;

    }

}
