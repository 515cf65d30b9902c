/*
 * Callback type that receives an Sproto response object and returns nothing.
 */
using Sproto;

public delegate void RpcRspHandler(SprotoTypeBase rpcRsp);
