//命名空间只在 using 里出现, 里面没有用到的东西
namespace ui { }
namespace m_SocketCmd { }
namespace com.g2.ef { }
namespace Common.Tool { }
namespace Proto { }
