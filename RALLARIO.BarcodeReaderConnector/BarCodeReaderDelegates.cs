namespace RALLARIO.BarcodeReaderConnector
{
    /// <summary>
    /// e is the shared instance that later errors overwrite, so copy its fields if they must be
    /// kept.
    /// </summary>
    public delegate void BarCodeErrorHandler(object sender, BarCodeReaderException e);

    /// <summary>
    /// To handle bar code read event as well as some excaption events 
    /// </summary>
    /// <param name="sender">The object wich throws event</param>
    /// <param name="e">Arguments to event</param>
    /// <remarks>
    /// To get Data that fires event, use Data from object wich has fired event.
    /// </remarks>
    public delegate void BarCodeEventHandler(object sender, System.EventArgs e);

}
