/*
 * Defines the SOCKS4 request layout, plus the SOCKS version, SOCKS4 command and SOCKS4 reply-code
 * constants.
 */
using System.Net.Sockets;

struct SOCKS4_REQUEST
{
	public byte version;
	public byte command;
	public short port;
	public int ip;
	public byte userid;
};

enum eSOCKS_VERSION
{
	SOCKS_4 = 0x04,
	SOCKS_5 = 0x05
};

enum eSOCKS4_COMMAND
{
	S4C_CONNECT = 0x01,
	S4C_BIND = 0x02
};

enum eSOCKS4_RESCODE
{
	S4RC_SUCCESS = 0x5A
};
