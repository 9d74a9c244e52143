<%@ WebService Language="C#" Class="BookCommunityService.BookCommunity" %>
