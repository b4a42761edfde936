// ADV の SE の鳴らし方(n:通常 l:ループ s:停止)
public enum SE_TYPE {
	SE_NORMAL,
	SE_LOOP,
	SE_STOP,
}
