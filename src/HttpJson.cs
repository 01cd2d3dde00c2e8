/*
 * Plain field holders for the registration and login request and reply bodies; only ResLoginJson
 * is marked Serializable, and its registerDate can be null.
 */
using System;
using UnityEngine;

public class ReqRegistJson
{
	public string kid;
	public string nn;
	public string pwd;
}

public class ResRegistJson
{
	public string nickName;
	public int result;
	public string userId;
	public string userName;
}

public class ReqLoginJson
{
	public string kid;
	public string pwd;
}

[Serializable]
public class ResLoginJson
{
	public long loginTime;
	public long? registerDate;
	public string nickName;
	public int result;
	public string sessionId;
	public string userId;
	public string userName;
}
