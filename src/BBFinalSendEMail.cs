/*
 * Posts a mail request to a PHP mailer script as a coroutine and records whether the server
 * replied with success. A missing sender, sender name or image falls back to a fixed value, and
 * the body lines are joined into HTML. The response text is optionally appended to a UI Text
 * before the static sendResult flag is updated.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Net.Mail;
using System.Net.Security;

public class BBFinalSendEMail : MonoBehaviour
{
    public const string ActionsPhpScriptsFolderPrefix = "https://studio.example/PHPMailer/";


    public static IEnumerator sendEMailPhp(string mailTo, string subject, string[] body, string imageBelow = null, string mailFrom = null, string mailFromName = null, Text textOut = null)
    {
        # region sendMailViaPhp
        string scriptURL = "https://studio.example/PHPMailer/BBMailer.php";
        if (mailFrom == null)
        {
            mailFrom = "slot.studio@studio.example";
        }
        if (mailFromName == null)
        {
            mailFromName = "Slot Studio";
        }
        if (imageBelow == null)
        {
            imageBelow = "StudioLogo.png";
        }

        // Each line gets two <br> tags and one more is added at the end, so {"A","B"} becomes
        // "A<br><br>B<br><br><br>"; a null body array throws here.
        string _body = string.Empty;
        for (int k = 0; k < body.Length; k++)
        {
            _body += body[k] + "<br><br>";
        }
        _body += "<br>";

        WWWForm form = new WWWForm();
        form.AddField("mailFrom", mailFrom);
        form.AddField("mailFromName", mailFromName);
        form.AddField("emailTo", mailTo);
        form.AddField("subject", subject);
        form.AddField("body", _body);
        form.AddField("imageBelow", imageBelow);


        WWW w = new WWW(scriptURL, form);

        yield return w;
        if (textOut != null)
        {
            textOut.text += " : " + w.text + "\n";
        }
        if (!string.IsNullOrEmpty(w.error))
        {
            Debug.Log("BBFinalSendEMail->sendEMailPhp *ERROR* : " + w.error);
        }
        else
        {
            Debug.Log("BBFinalSendEMail->sendEMailPhp ** : " + w.text + " mail : " + mailTo);
            // Success is a substring test on the reply, so any reply containing *OK* counts; this
            // method only ever sets sendResult to true and never clears it.
            if (w.text.Contains("*OK*"))
            {
                sendResult = true;
            }
        }
        #endregion
    }

    public static bool sendResult = false;

}
