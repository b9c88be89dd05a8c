旁白：这一行在标签之前，不会显示。
[Tag:next]
旁白：第二个剧本继续了，分数是#score#。
[Call:cg.story]
旁白：故事结束。
