[Var:Support=5500]
[Var:Fund=5000]
[Var:Chaos=1200]
旁白：民调出来了。
