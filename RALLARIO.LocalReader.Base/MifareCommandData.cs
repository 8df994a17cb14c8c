namespace RALLARIO.LocalReader.Base
{
    /// <summary>
    /// Result of a Mifare key operation, queued for the remote clients
    /// </summary>
    public class MifareCommandData
    {
        private byte[] _cardData;
        private byte _command;
        private byte[] _commandData;

        public MifareCommandData(byte[] uid, byte command, byte[] data)
        {
            _cardData = uid;
            _command = command;
            _commandData = data;
        }

        /// <summary>
        /// UID of the card or key
        /// </summary>
        public byte[] CardData
        {
            get { return _cardData; }
        }

        public byte Command
        {
            get { return _command; }
        }

        public byte[] CommandData
        {
            get { return _commandData; }
        }
    }
}
