using System;
using System.Net;
using System.Net.Mail;

using UnityEngine;

public class SendMail {
  /// <summary>
  /// Maps each client to its callback so the shared static handler can find it. Each Send makes a
  /// new client, so keys stay unique.
  /// </summary>
  private static System.Collections.Generic.Dictionary<SmtpClient, Action<bool>> receivers
    = new System.Collections.Generic.Dictionary<SmtpClient, Action<bool>>();


  /// <summary>
  /// Mail sender
  /// </summary>
  /// <param name="pContactMail">Mail utilisateur (destinataire)</param>
  /// <param name="pSubject">Titre du mail</param>
  /// <param name="pBody">Corps du mail</param>
  /// <param name="whenSendFunc">Callback</param>
  public static void Send(string pContactMail, string pSubject, string pBody, Action<bool> whenSendFunc) {

    Debug.Log("Try send mail");

    // setup Mail Message
    MailMessage mail = new MailMessage();

    string from = "table@mailer.example";

    mail.From = new MailAddress(from);
    mail.To.Add(pContactMail);
    mail.Subject = pSubject;
    mail.Body = pBody;

    // Setup smtp client
    SmtpClient SmtpServer = new SmtpClient("smtp.ionos.fr");
    SmtpServer.Port = 25;
    SmtpServer.Credentials = new NetworkCredential(from, "<SMTP_PASSWORD>");
    SmtpServer.EnableSsl = true;

    // The handler and the callback are in place before the send starts, however fast it ends.
    SmtpServer.SendCompleted += new SendCompletedEventHandler(SmtpServer_SendCompleted);
    receivers.Add(SmtpServer, whenSendFunc);

    SmtpServer.SendAsync(mail, mail);

  }

  private static void SmtpServer_SendCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e) {
    // Get the client from the sender
    SmtpClient client = sender as SmtpClient;
    Debug.Log(e.Error);
    // The callback gets true when the send failed and false on success.
    receivers[client].Invoke(e.Error != null);

    // Remove Entry
    receivers.Remove(client);
    ((MailMessage)e.UserState).Dispose();
    client.Dispose();
  }
}
