/*
 * Request handler type that takes one SprotoTypeBase and returns another.
 */
using Sproto;

public delegate SprotoTypeBase RpcReqHandler(SprotoTypeBase rpcReq);
