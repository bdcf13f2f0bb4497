// Stand-in for the game server's mail; not the real server.
using System;
using System.Collections.Generic;

namespace Servers
{
    /// <summary>
    /// A mail: type 1 from a player (sender, topic, content as written), type 2 from the game
    /// (sender, topic and content as text ids of language.csv), with attachments (item id, count).
    /// </summary>
    public class Mail
    {
        public long Id;
        public byte Type = 1;
        public bool Read;
        public string Time = string.Empty;
        public string Sender = string.Empty;
        public string Topic = string.Empty;
        public string Content = string.Empty;
        public int SenderText;
        public int TopicText;
        public int ContentText;
        public List<int[]> Items = new List<int[]>();
        public bool Received;
    }

    public partial class Role
    {
        public List<Mail> Mails = new List<Mail>();
        public bool WelcomeMailSent;
    }

    public partial class GameSession
    {
        public const int MsgMailSent = 97040;
        public const int MsgMailDeleted = 97041;
        public const int MsgMailTaken = 97042;
        public const int MsgNoMail = 97043;
        public const int MsgBagFull = 97044;
        public const int MsgEmptyRecipient = 97045;
        /// <summary>The welcome mail's sender, topic and content texts.</summary>
        public const int MsgWelcomeSender = 97046;
        public const int MsgWelcomeTopic = 97047;
        public const int MsgWelcomeContent = 97048;

        /// <summary>The welcome mail's attachment (a material of item.csv), so taking attachments can be tried.</summary>
        private static readonly int[] sWelcomeItem = { 20400001, 5 };

        private static long sNextMailId = 1;

        private static Mail NewMail()
        {
            Mail m = new Mail();
            m.Id = sNextMailId++;
            m.Time = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
            return m;
        }

        /// <summary>A new role finds one mail from the game with an attachment; the unread count follows.</summary>
        [OnEnterCity]
        private void SendNewMailCount()
        {
            Role role = Role;
            if (!role.WelcomeMailSent)
            {
                role.WelcomeMailSent = true;
                Mail m = NewMail();
                m.Type = 2;
                m.SenderText = MsgWelcomeSender;
                m.TopicText = MsgWelcomeTopic;
                m.ContentText = MsgWelcomeContent;
                m.Items.Add(new int[] { sWelcomeItem[0], sWelcomeItem[1] });
                role.Mails.Add(m);
            }
            SendUnread(this, role);
        }

        /// <summary>NewMailResponse 8705: the count of unread mails.</summary>
        private static void SendUnread(GameSession s, Role role)
        {
            s.Send(8705, 0, new FieldWriter().Short((short)role.Mails.FindAll(m => !m.Read).Count).ToBytes());
        }

        [Request("NewMail")]
        private void NewMailCount(Frame f, FieldReader r)
        {
            SendUnread(this, Role);
        }

        /// <summary>MailList 8706 → 8707: per mail id, type, read flag, time, sender and topic.</summary>
        [Request("MailList")]
        private void MailList(Frame f, FieldReader r)
        {
            Reply(f, 0, MailListBody());
        }

        private FieldWriter MailListBody()
        {
            List<Mail> mails = Role.Mails;
            FieldWriter w = new FieldWriter().Short((short)mails.Count);
            foreach (Mail m in mails)
            {
                w.Long(m.Id).Byte(m.Type).Byte((byte)(m.Read ? 1 : 0)).String(m.Time);
                if (m.Type == 2)
                {
                    w.Int(m.SenderText).Int(m.TopicText).Byte(0);
                }
                else
                {
                    w.String(m.Sender).String(m.Topic);
                }
            }
            return w;
        }

        /// <summary>
        /// ReadMail 8708 → 8709: the mail's texts, its attachments and their state: none (1), still
        /// to take (2) or taken (3); with attachments the first one's icon follows, which the client
        /// reads above 1 and shows with its claimed stamp for any state but 2.
        /// </summary>
        [Request("ReadMail")]
        private void ReadMail(Frame f, FieldReader r)
        {
            long id = r.Long();
            Mail m = Role.Mails.Find(x => x.Id == id);
            if (m == null)
            {
                Refuse(f, MsgNoMail);
                return;
            }
            m.Read = true;
            FieldWriter w = new FieldWriter().Byte(m.Type);
            if (m.Type == 2)
            {
                w.Int(m.SenderText).Int(m.TopicText).Int(m.ContentText).Byte(0).Byte(0);
                w.Byte((byte)m.Items.Count);
                foreach (int[] item in m.Items)
                {
                    BagItem.Of(item[0], item[1]).Write(w);
                }
                w.Byte((byte)(m.Items.Count == 0 ? 1 : m.Received ? 3 : 2));
                if (m.Items.Count > 0)
                {
                    w.String(ClientTables.Row("item", "itemId", m.Items[0][0])["itemIcon"]);
                }
            }
            else
            {
                w.String(m.Sender).String(m.Topic).String(m.Content);
            }
            Reply(f, 0, w);
            SendUnread(this, Role);
        }

        /// <summary>Puts the mail's attachments into the bag; false when there were none left.</summary>
        private bool TakeAttachments(Mail m)
        {
            if (m.Received || m.Items.Count == 0)
            {
                return false;
            }
            foreach (int[] item in m.Items)
            {
                Role.AddItem(item[0], item[1]);
            }
            m.Received = true;
            return true;
        }

        /// <summary>ReceiveItem 8710 → 8711: takes the attachments; isDelete 1 also deletes the mail.</summary>
        [Request("ReceiveItem")]
        private void ReceiveItem(Frame f, FieldReader r)
        {
            long id = r.Long();
            byte delete = r.Byte();
            Mail m = Role.Mails.Find(x => x.Id == id);
            if (m == null || !TakeAttachments(m))
            {
                Refuse(f, MsgNoMail);
                return;
            }
            if (delete == 1)
            {
                Role.Mails.Remove(m);
            }
            SendBagChanges();
            SendMoney();
            Reply(f, 0, new FieldWriter().Message(MsgMailTaken));
        }

        [Request("ReceiveAllItem")]
        private void ReceiveAllItems(Frame f, FieldReader r)
        {
            int taken = 0;
            foreach (Mail m in Role.Mails)
            {
                if (TakeAttachments(m))
                {
                    taken++;
                }
            }
            if (taken == 0)
            {
                Refuse(f, MsgNoMail);
                return;
            }
            SendBagChanges();
            SendMoney();
            Reply(f, 0, new FieldWriter().Message(MsgMailTaken));
        }

        [Request("DeleteMail")]
        private void DeleteMail(Frame f, FieldReader r)
        {
            long id = r.Long();
            if (Role.Mails.RemoveAll(x => x.Id == id) == 0)
            {
                Refuse(f, MsgNoMail);
                return;
            }
            Reply(f, 0, new FieldWriter().Message(MsgMailDeleted));
        }

        /// <summary>DeleteAllMail 8726 → 8727: deletes the read mails whose attachments were taken or that had none.</summary>
        [Request("DeleteAllMail")]
        private void DeleteAllMail(Frame f, FieldReader r)
        {
            if (Role.Mails.RemoveAll(m => m.Read && (m.Received || m.Items.Count == 0)) == 0)
            {
                Refuse(f, MsgNoMail);
                return;
            }
            Reply(f, 0, new FieldWriter().Message(MsgMailDeleted));
            Send(8707, 0, MailListBody().ToBytes());
        }

        /// <summary>
        /// SendMail 8722 → 8723: a player mail to each named role (names apart by commas); the
        /// recipient's client is told the new unread count.
        /// </summary>
        [Request("SendMail")]
        private void SendMail(Frame f, FieldReader r)
        {
            string names = (r.String() ?? string.Empty).Trim();
            string topic = r.String();
            string content = r.String();
            if (names.Length == 0)
            {
                Refuse(f, MsgEmptyRecipient);
                return;
            }
            List<Role> to = new List<Role>();
            foreach (string name in names.Split(','))
            {
                Role o = Server.Accounts.RoleByName(name.Trim());
                if (o == null)
                {
                    Refuse(f, MsgNoSuchRole, name.Trim());
                    return;
                }
                to.Add(o);
            }
            foreach (Role o in to)
            {
                Mail m = NewMail();
                m.Sender = Role.Name;
                m.Topic = topic;
                m.Content = content;
                o.Mails.Add(m);
                GameSession s = Server.SessionOf(o.RoleId);
                if (s != null)
                {
                    SendUnread(s, o);
                }
            }
            Reply(f, 0, new FieldWriter().Message(MsgMailSent, names));
        }
    }
}
