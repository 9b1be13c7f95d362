//0下注 1等待获取开奖结果 2转盘转圈
public enum ZPState { Wait = 0, WaitForPrize = 1, WaitForZPStart = 2 }
