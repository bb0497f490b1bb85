using System;
using System.Net.Sockets;
using Microsoft.VisualStudio.DeviceConnectivity;

//This class provides an implemention of the IConnection interface using a
//socket.

class SocketConnection : IConnection
{
    /// <summary>
    /// Socket.Poll takes microseconds, so 60000000 is a 60 second wait.
    /// </summary>
    private const int READ_TIMEOUT = 60000000;  //time in microseconds
    private const int WRITE_TIMEOUT = 60000000; //time in microseconds

    private Socket m_socket;

    private bool m_disposed = false;

    public SocketConnection(Socket sock)
    {
        m_socket = sock;
    }

    #region IConnection Members

    public void Dispose()
    {
        if (!m_disposed)
        {
            try
            {
                // Shutdown comes before Close so both directions end first; each step swallows its
                // own failure so Close still runs and m_disposed is still set.
                m_socket.Shutdown(SocketShutdown.Both);
            }
            catch (Exception)
            {
            }

            try
            {
                m_socket.Close();
            }
            catch (Exception)
            {
            }
            m_disposed = true;
        }
    }

    /// <summary>
    /// Reads data from a socket connection.  If it reads less than the specified 
    /// numBytes, it shall attempt to continue reading so that if it finishes, it
    /// has the specified number of bytes
    /// </summary>
    /// <param name="numBytes">number of bytes to read from socket</param>
    /// <returns>bytes read from socket</returns>
    /// <exception cref="System.ObjectDisposedException">If connection is closed</exception>
    /// <exception cref="ReadWriteTimedOutException">If connection times out</exception>
    /// <exception cref="DataTruncatedException">If less than specified number of bytes
    /// are read</exception>
    public byte[] Read(int numBytes)
    {
        if (m_disposed)
        {
            throw new System.ObjectDisposedException("SocketConnection");
        }
        if (numBytes < 0)
        {
            throw new ArgumentOutOfRangeException();
        }

        int nb;
        int bytesRead = 0;

        Byte[] buffer = new Byte[numBytes];

        // A zero-byte request returns the empty buffer without touching the socket.
        if (numBytes == 0)
        {
            return buffer;
        }

        try
        {
            bool timeout = false;
            // Each pass waits up to READ_TIMEOUT for readable data; the assignment records whether
            // Poll gave up so the check below can tell a timeout from a closed peer. Receive
            // returning 0 means the peer closed, which ends the loop with bytesRead short.
            while (bytesRead < numBytes && (!(timeout = !m_socket.Poll(READ_TIMEOUT, SelectMode.SelectRead)) && (nb = m_socket.Receive(buffer, bytesRead, buffer.Length - bytesRead, SocketFlags.None)) != 0))
            {
                bytesRead += nb;
            }

            if (timeout)
            {
                System.Diagnostics.Trace.WriteLine("! read timedout.");
                throw new ReadWriteTimedOutException("Read timed out.");
            }
        }
        catch (SocketException Err)
        {
            System.Diagnostics.Trace.WriteLine("! connection interrupted.");
            throw new ConnectionInterruptedException("ConnectionInterrupted from connection object.", Err);
        }

        // A short count here comes only from the peer closing early, since a timeout has already
        // thrown.
        if (buffer.Length != bytesRead)
        {
            System.Diagnostics.Trace.WriteLine("! received less than expected.");
            throw new DataTruncatedException("Received less than expected");
        }

        return buffer;
    }

    /// <summary>
    /// Write the data to a socket connection
    /// </summary>
    /// <param name="buffer">data to be written</param>
    /// <exception cref="System.ObjectDisposedException">If connection is closed</exception>
    /// <exception cref="ReadWriteTimedOutException">If connection times out</exception>
    /// <exception cref="ArgumentNullException">If buffer is null</exception>
    /// <exception cref="DataTruncatedException">If less than specified number of bytes
    /// are written</exception>
    public void Write(byte[] buffer)
    {
        if (m_disposed)
        {
            throw new System.ObjectDisposedException("SocketConnection");
        }
        if (buffer == null)
        {
            throw new ArgumentNullException();
        }
        // An empty buffer is a no-op, even when the socket has stopped accepting data.
        if (buffer.Length == 0)
        {
            return;
        }

        int nb;

        try
        {
            // Only one Poll and one Send are made, so a Send that accepts fewer bytes is reported
            // as truncation below rather than retried.
            if (m_socket.Poll(WRITE_TIMEOUT, SelectMode.SelectWrite))
            {
                nb = m_socket.Send(buffer);
            }
            else
            {
                System.Diagnostics.Trace.WriteLine("! write timedout.");
                throw new ReadWriteTimedOutException("Write timed out.");
            }
        }
        catch (SocketException Err)
        {
            System.Diagnostics.Trace.WriteLine("! connection interrupted.");
            throw new ConnectionInterruptedException("ConnectionInterrupted from connection object.", Err);
        }

        if (buffer.Length != nb)
        {
            System.Diagnostics.Trace.WriteLine("! sent less than expected.");
            throw new DataTruncatedException("Sent less than expected");
        }
    }

    #endregion
}
